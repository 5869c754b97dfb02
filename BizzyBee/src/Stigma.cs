using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;


namespace BizzyBee
{
    /// <summary>
    /// Flower centre that a bee must not touch while harvesting; its colour shows whether the
    /// flower was reset.
    /// </summary>
    public class Stigma
    {
        #region Fields

        Color _color;

        Color _colorInitial;

        Vector2 _center;
        Vector2 _position;

        float _scale;
        float _rotation;

        // Collision rectangle.
        Rectangle _rectangle;

        string _textureFileName;
        Texture2D _texture;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the bounding rectangle of this stigma sprite.
        /// </summary>
        public Rectangle StigmaRectangle
        {
            get { return _rectangle; }
        }

        public Color StigmaColor
        {
            get { return _color; }
            set { _color = value; }
        }

        /// <summary>
        /// The colour the stigma was made with, which a ready flower shows.
        /// </summary>
        public Color StigmaInitailColor
        {
            get { return _colorInitial; }
        }

        #endregion

        #region Stuff

        public Stigma(Color theColor, float StigmaSpriteRotation, Vector2 StigmaPosition, float Scale, string FileNameSuffix)
        {
            _color = theColor;
            _colorInitial = theColor;
            _rotation = StigmaSpriteRotation;
            _position = StigmaPosition;
            _scale = Scale;
            _textureFileName = ConstantHelper.StigmaImageFile + FileNameSuffix;
        }

        /// <summary>
        /// Loads the texture and places the collision rectangle around the drawn centre.
        /// </summary>
        public void LoadContent(ContentManager theContentManager)
        {
            _texture = theContentManager.Load<Texture2D>(_textureFileName);

            _center = new Vector2(_texture.Width / 2, _texture.Height / 2);

            // The same origin, scale, rotation and position as Draw.
            Matrix transform = Matrix.CreateTranslation(new Vector3(-_center, 0.0f)) *
                               Matrix.CreateScale(_scale) *
                               Matrix.CreateRotationZ(_rotation) *
                               Matrix.CreateTranslation(new Vector3(_position, 0.0f));

            _rectangle = CollisionHelper.CalculateBoundingRectangle(new Rectangle(0, 0, _texture.Width, _texture.Height), transform);
        }

        /// <summary>
        /// Draws inside the caller's Begin and End.
        /// </summary>
        public void Draw(SpriteBatch theBatch, GameTime gameTime)
        {
            theBatch.Draw(_texture, _position, null, _color, _rotation, _center, _scale, SpriteEffects.None, 0.0f);
        }

        #endregion
    }
}
