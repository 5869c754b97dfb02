/*
 * Static drawing helpers: one centres a logo horizontally 40 pixels from the viewport top, and the
 * other marks a rectangle's four corners with 4x4 red squares drawn inside an already begun
 * SpriteBatch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BizzyBee
{
    public class DrawHelper
    {
        #region Methods

        public static Vector2 CalcLogoPosition(Viewport gameViewport, Texture2D gameLogo)
        {

            // Integer division: a 1280-wide viewport and a 301-wide logo give 640 - 150 = 490.
            return new Vector2(gameViewport.Width / 2 - gameLogo.Width / 2, 40);

        }

        public static void DrawCollisionHandles(SpriteBatch spriteBatch, Rectangle theRect, Texture2D theTexture)
        {
            Rectangle dotRect;
            Color color = Color.Red;

            dotRect = new Rectangle(theRect.X, theRect.Y, 4, 4);
            spriteBatch.Draw(theTexture, dotRect, color);

            // Corners use X + Width and Y + Height, and each square extends down and right from
            // its corner point.
            dotRect = new Rectangle(theRect.X + theRect.Width, theRect.Y, 4, 4);
            spriteBatch.Draw(theTexture, dotRect, color);

            dotRect = new Rectangle(theRect.Location.X + theRect.Width,
                theRect.Location.Y + theRect.Height, 4, 4);
            spriteBatch.Draw(theTexture, dotRect, color);

            dotRect = new Rectangle(theRect.X, theRect.Y + theRect.Height, 4, 4);
            spriteBatch.Draw(theTexture, dotRect, color);
        }


        #endregion
    }

}
