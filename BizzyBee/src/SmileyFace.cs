/*
 * A flower-centre sprite that can grow in from nothing. With animation requested, it starts at
 * scale zero, waits through a fixed number of draws, then raises its scale in 0.1 steps until it
 * reaches the requested size. The constructor keeps the starting scale and animation flag so Reset
 * can replay the same appearance. LoadContent must run before Draw: it loads the texture, caches
 * its pixel colours for per-pixel collision, and builds the world transform and bounding
 * rectangle. Draw keeps those two current while the animation runs.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;


namespace BizzyBee
{
    public class SmileyFace
    {
        #region Fields

        /// <summary>
        /// The pause length in Draw calls. Draw lowers the countdown until it reaches 1, so 59
        /// draws pass before growth begins on the 60th.
        /// </summary>
        const int PreAninationTicks = 60;

        /// <summary>
        /// The starting scale of an animated appearance, so the sprite has no visible size until
        /// growth begins.
        /// </summary>
        const float InitialAnimationScale = 0f;

        AppDataSingle _myAppDataSingle;

        Color _color = Color.White;

        Color _colorInitial = Color.Black;


        Vector2 _center;
        Vector2 _position;
        Vector2 _startingPosition;


        float _scale;
        float _initialScale;
        /// <summary>
        /// The growing scale during animation. _scale is what Draw and the transform use; the two
        /// match until the final step snaps _scale to _initialScale.
        /// </summary>
        float _currentScale;
        int _preAnimationPause;
        bool _initialDrawAnimationState;
        float _rotation;
        bool _drawAnimation;


        // Collision rectangle.
        Rectangle _rectangle;
        Matrix _transform;


         string _textureFileName;
        Texture2D _texture;
        Color[] _colorData;

        /// <summary>
        /// Counts Draw calls since the last growth step. It also counts during the pause, so the
        /// first growth step happens as soon as the pause ends.
        /// </summary>
        int _smileyTicks;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the bounding rectangle of this smileyface sprite.
        /// </summary>
        public Rectangle SmileyFaceRectangle
        {
            get { return _rectangle; }
        }


        /// <summary>
        /// Gets the transformation matrix of this smileyface sprite.
        /// </summary>
        public Matrix SmileyFaceTransform
        {
            get { return _transform; }
        }


        /// <summary>
        /// Gets the texture file name of this smileyface sprite.
        /// </summary>
        public string TextureFileName
        {
            get { return _textureFileName; }
        }


        /// <summary>
        /// Gets the texture of this smileyface sprite.
        /// </summary>
        public Texture2D SmileyFaceTexture
        {
            get { return _texture; }
        }


        public Color SmileyFaceColor
        {
            get { return _color; }
            set { _color = value; }
        }


        public Color SmileyFaceInitailColor
        {
            get { return _colorInitial; }
            set { _colorInitial = value; }
        }

        /// <summary>
        /// For per - pixel Collitions
        /// </summary>
        public Color[] SmileyFaceColorData
        {
            get { return _colorData; }
        }

        #endregion



        #region Stuff

        /// <summary>
        /// Constructs a new SmileyFace object.
        /// </summary>
        public SmileyFace(Color theColor, 
                          float SmileyFaceSpriteRotation, 
                          Vector2 SmileyFacePosition,
                          float Scale,
                          
                          string FileNameSuffix,
                          bool DrawWithAnimation )
        {

            _myAppDataSingle = AppDataSingle.GetSingle();

            _rotation = SmileyFaceSpriteRotation;
            _color = theColor;

            _colorInitial = theColor;

            _position = SmileyFacePosition;

            _startingPosition = SmileyFacePosition; 

            // The asset path is fixed; only the suffix varies per instance.
            _textureFileName = "Textures/Flower/daisycenter_" + FileNameSuffix;

            _initialScale = Scale;
            _initialDrawAnimationState = DrawWithAnimation;

            InitializeAnimation(Scale, DrawWithAnimation);

        }


        /// <summary>
        /// Animated sprites start at scale zero with a full pause countdown; others show at the
        /// requested scale at once and never animate.
        /// </summary>
        private void InitializeAnimation(float Scale, bool DrawWithAnimation)
        {
            if (DrawWithAnimation)
            {
                _currentScale = InitialAnimationScale;
            }
            else
            {
                _currentScale = Scale;
            }

            _scale = _currentScale;
            _preAnimationPause = PreAninationTicks;
            _drawAnimation = DrawWithAnimation;
        }



        /// <summary>
        /// Resets the smileyface sprite, so it can be reused.
        /// </summary>
        public void Reset()
        {

            // Replays from the constructor's scale and animation flag, so a sprite built with
            // animation grows in again.
            InitializeAnimation(_initialScale, _initialDrawAnimationState);
            
        }


        /// <summary>
        /// Loads the content required by the smileyface instance.
        /// </summary>
        public void LoadContent(ContentManager theContentManager)        
        {

            _texture = theContentManager.Load<Texture2D>(_textureFileName);

            _center = new Vector2(_texture.Width / 2, _texture.Height / 2);

            // Copies every texel once, one entry per pixel in row order, for per-pixel collision
            // tests.
            _colorData = new Color[_texture.Width * _texture.Height];
            SmileyFaceTexture.GetData(_colorData);

            // This order moves the texture centre to the origin, scales, rotates about that
            // centre, then moves to _position. That matches Draw's use of _center as its origin.
            _transform = Matrix.CreateTranslation(new Vector3(-_center, 0.0f)) *
                                 Matrix.CreateScale(_scale) *
                                 Matrix.CreateRotationZ(_rotation) *
                                 Matrix.CreateTranslation(new Vector3(_position, 0.0f));


            // The rectangle and transform use the scale at load time; with animation on that scale
            // is zero, and Draw updates both as the sprite grows.
            _rectangle = CollisionHelper.CalculateBoundingRectangle
                (new Rectangle(0,
                                0,
                                _texture.Width,
                                _texture.Height),
                                    _transform);
            
        }


        public void Draw(SpriteBatch theBatch, GameTime gameTime)
        {

            _smileyTicks++;
            if (_drawAnimation)
            {
                if (_preAnimationPause <= 1 )
                {
                    if (_currentScale< _initialScale)
                    {
                        // Since the tick count resets to zero after each step, the scale rises by
                        // 0.1 on every sixth Draw.
                        if (_smileyTicks > 5)
                        {
                            _currentScale += 0.1f;

                            _scale = _currentScale;

                            _smileyTicks = 0;
                        }

                    }
                    else
                    {
                        // The last step can overshoot. For example, with target 0.45, 0.4 grows to
                        // 0.5; the next draw snaps back to 0.45 and ends the animation.
                        _scale = _initialScale;
                        _drawAnimation = false;
                    }
                }
                else
                {
                    _preAnimationPause--;
                }

                // Rebuilt on every animated draw, including the pause, so collision bounds follow
                // the current scale. After the animation ends they keep their final values.
                _transform = Matrix.CreateTranslation(new Vector3(-_center, 0.0f)) * Matrix.CreateScale(_scale) *
                             Matrix.CreateRotationZ(_rotation) * Matrix.CreateTranslation(new Vector3(_position, 0.0f));
                _rectangle = CollisionHelper.CalculateBoundingRectangle(new Rectangle(0, 0, _texture.Width, _texture.Height), _transform);
            }


            theBatch.Draw(_texture, _position, null, _color,
                      _rotation, _center, _scale, SpriteEffects.None, 0.0f);
        }


 #endregion

    }
}
