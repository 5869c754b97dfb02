/*
 * Draws a cloud texture that drifts horizontally and wraps around. The cloud position lives in the
 * shared AppDataSingle, so a new instance continues from where the clouds last were. Load must run
 * before Update or Draw, because it sets the texture and screen size. Nothing moves or draws while
 * CloudDrawState is false.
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
    public class ScrollingBackground
    {

        #region Fields

        Vector2 _origin;
        Vector2 _texturesize;

        Texture2D _mytexture;

        int _screenheight;
        int _screenwidth;

        AppDataSingle _myAppDataSingle;

        bool _drawCloudState;
        #endregion


        #region Property

        public bool CloudDrawState
        {
            get { return _drawCloudState; }
            set { _drawCloudState = value; }

        }

        #endregion
        #region Public

        public ScrollingBackground()
        {
            _myAppDataSingle = AppDataSingle.GetSingle();
            _drawCloudState = false;
        }

        public void Load(GraphicsDevice device, Texture2D backgroundTexture)
        {

            _mytexture = backgroundTexture;   

            _screenheight = device.Viewport.Height;
            _screenwidth = device.Viewport.Width;

            // The origin is the texture's left edge at half its height, so the cloud position
            // marks its left-centre point. _texturesize shifts the trailing copy one full width to
            // the left.
            _origin = new Vector2(0, _mytexture.Height / 2);
            _texturesize = new Vector2(_mytexture.Width, 0);

            // we only initialize the position when the cloud position is at the start
            if (_myAppDataSingle.CloudPosition.Equals(new Vector2(0,0)))
            {
                _myAppDataSingle.SetCloudPosition(_screenwidth / 2, _screenheight / 2);
            }

        }

        public void Update()
        {
            if (_drawCloudState)
            {
                // Moves 0.15 pixels per update and wraps modulo the texture width. For example,
                // with width 1024, X 1023.9 becomes 1024.05 % 1024 = 0.05.
                _myAppDataSingle.SetCloudPosition((_myAppDataSingle.CloudPosition.X + 0.15f) % _mytexture.Width,
                                                   _myAppDataSingle.CloudPosition.Y);
           }

        }

        public void Draw(SpriteBatch batch)
        {
            if (_drawCloudState)
            {
                if ((_myAppDataSingle.CloudPosition.X) < _screenwidth)
                {
                    // Draw the moving background
                    batch.Draw(_mytexture, _myAppDataSingle.CloudPosition, null, Color.White, 0, _origin, 1, SpriteEffects.None, 0);
                }
                // A second copy one texture width to the left fills the gap behind the first, so
                // the scroll looks continuous.
                batch.Draw(_mytexture, _myAppDataSingle.CloudPosition - _texturesize, null, Color.White, 0, _origin, 1, SpriteEffects.None, 0);
            }
        }
      
        #endregion


    }


}
