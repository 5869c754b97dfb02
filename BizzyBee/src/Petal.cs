/*
 * Represents one flower petal. The constructor records colours, rotation, position and scale and
 * builds a texture path from a suffix. LoadContent must run before the collision data or Draw are
 * used: it loads the texture, copies its pixels, and builds a world transform and a shrunken
 * bounding rectangle. Once PetalHit is set, Update counts the collision pause down by one each
 * call. ResetPetal restores the original colour, the 120-tick pause and the unhit state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace BizzyBee
{
    public class Petal
    {
        /// <summary>
        /// Starting value of the collision pause, restored by ResetPetal.
        /// </summary>
        const int TicksBetweenCollisions = 120;
 
        #region Properties
        public int PauseTicksBetweenCollisions 
        {
            get
            {
                return _pauseTicksBetweenCollisions;
            }
            set
            {
                _pauseTicksBetweenCollisions = value;
            }
        }

        public Rectangle PetalRectangle
        {
            get
            {
                return _rectangle;
            }
        }

        Texture2D DebugHandleTexture
        {
            get
            {
                return _debugHandleTexture;
            }
            set
            {
                _debugHandleTexture = value;
            }
        }

        public Matrix PetalTransform
        {
            get
            {
                return _transform;
            }
           
        }

        /// <summary>
        /// One colour per texel, row by row, Width*Height long; null until LoadContent runs.
        /// </summary>
        public Color[] PetalColorData
        {
            get
            {
                return _colorData;
            }
            
        }

        public Texture2D PetalTexture
        {
            get
            {
                return _texture;
            }
        }

        public string TextureFileName
        {
            get
            {
                return _textureFileName;
            }
        }

        public Color PetalColor
        {
            get { return _petalColor; }
            set { _petalColor = value; }
        }

        public Color HitColor
        {
            get { return _hitColor; }
            set { _hitColor = value; }
        }

        public Color DrawColor
        {
            get { return _drawColor; }
            set { _drawColor = value; }
        }

        
        public Boolean PetalHit
        {
            get { return _hit; }
            set { _hit = value; }
        }

        public Guid Tag
        {
            get { return _tag; }
        }

        public PlayerIndex WhoTouched { get; set; }
        #endregion

        #region private data
        Color _petalColor = Color.White;
        Color _hitColor = Color.White;
        Color _drawColor = Color.White;
        /// <summary>
        /// Each petal gets a new Guid at construction, so tags tell instances apart.
        /// </summary>
        Guid _tag = System.Guid.NewGuid();
        #endregion

        public Petal(Color petalColor, Color hitColor, float petalRotation, Vector2 petalPosition, float theScale, string FileNameSuffix)
        {
            _myAppDataSingle = AppDataSingle.GetSingle();
            _rotation = petalRotation;
            _drawColor = petalColor;
            _petalColor = petalColor;
            _hitColor = hitColor;
            _position = petalPosition;
            _scale = theScale;
            _pauseTicksBetweenCollisions = TicksBetweenCollisions;
            _textureFileName = @"Textures/Flower/daisypetal_" + FileNameSuffix;
        }

        public void LoadContent(ContentManager theContentManager)
        {
            

            _texture = theContentManager.Load<Texture2D>(_textureFileName);
            // The origin sits at the middle of the left edge, so the petal rotates and scales
            // about that point.
            _center = new Vector2(0, _texture.Height / 2);

            // A pixel copy is taken once here and is available through PetalColorData.
            _colorData = new Color[_texture.Width * _texture.Height];
            PetalTexture.GetData<Color>(_colorData);

            // Moves the origin to zero, then scales, rotates and translates to the position. This
            // matches the origin, scale and rotation passed to SpriteBatch in Draw, so texel
            // coordinates map onto the drawn pixels.
            _transform = Matrix.CreateTranslation(new Vector3(-_center, 0.0f)) *
                         Matrix.CreateScale(_scale) *
                         Matrix.CreateRotationZ(_rotation) *
                         Matrix.CreateTranslation(new Vector3(_position, 0.0f));       
    
            _rectangle = CollisionHelper.CalculateBoundingRectangle(
                new Rectangle(0, 0, _texture.Width, _texture.Height),
                _transform);
            // Inflate moves each side inward, so a 100-wide box loses 10 on each side: X grows by
            // 10 and the width becomes 80.
            _rectangle.Inflate((int)(_rectangle.Width * -.1f), (int)(_rectangle.Height * -.1f));

            _debugHandleTexture = theContentManager.Load<Texture2D>("whitepixel");
           
        }

        public void Update(GameTime gameTime)
        {
            // The decrement has no lower bound and keeps falling below zero until ResetPetal runs.
            if (_hit)
                _pauseTicksBetweenCollisions--;
        }

        public void Draw(SpriteBatch theBatch, GameTime gameTime)
        {
            

            theBatch.Draw(_texture, _position, null, _drawColor, _rotation, _center, _scale, SpriteEffects.None, 0);

        }

        public void ResetPetal()
        {
            // The draw colour returns to the constructor's petal colour.
            _drawColor = _petalColor;
            _pauseTicksBetweenCollisions = TicksBetweenCollisions;
            _hit = false;
        }
  
        #region private
        AppDataSingle _myAppDataSingle;
        Vector2 _center;
        Vector2 _position;
        float _scale;
        float _rotation;

        int _pauseTicksBetweenCollisions;  

        Rectangle _rectangle;

        Texture2D _debugHandleTexture;

        Matrix _transform;
        Color[] _colorData;

        Texture2D _texture;

        string _textureFileName;

        bool _hit = false;
       #endregion
    }
}
