/*
 * Shades the parts of the viewport outside its title-safe area in half-transparent red, so screen
 * layouts can be checked against that area.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SafeArea
{
    public class SafeAreaOverlay: DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        Texture2D dummyTexture;    

        public SafeAreaOverlay(Game game): base(game)
        {
            // A high draw order draws the overlay after components with lower values, keeping it
            // on top.
            this.DrawOrder = 1000;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // A single white pixel, stretched over each band and tinted by the overlay color.
            dummyTexture = new Texture2D(GraphicsDevice, 1, 1);
            dummyTexture.SetData(new Color[] { Color.White });
        }

        public override void Draw(GameTime gameTime)
        {
            Viewport view = GraphicsDevice.Viewport;
            Rectangle safe = view.TitleSafeArea;

            int right = view.X + view.Width;
            int bottom = view.Y + view.Height;

            // The side bands span the full height. The top and bottom bands span only the safe
            // width, so corners are not shaded twice. Example: viewport 1280x720 with safe area
            // 64,36,1152,648 gives left 0..64 and right 1216..1280, top 36 high and bottom from
            // 684.
            Rectangle rectLeft = new Rectangle(view.X, view.Y, safe.X - view.X, view.Height);
            Rectangle rectRight = new Rectangle(safe.Right, view.Y, right - safe.Right, view.Height);
            Rectangle rectTop = new Rectangle(safe.Left, view.Y, safe.Width, safe.Top - view.Y);
            Rectangle rectBottom = new Rectangle(safe.Left, safe.Bottom, safe.Width, bottom - safe.Bottom);

            // Red at alpha one half, so the content underneath stays visible.
            Color overlayColor = new Color(Color.Red, 1.0f/2);

            spriteBatch.Begin();

            spriteBatch.Draw(dummyTexture, rectLeft, overlayColor);
            spriteBatch.Draw(dummyTexture, rectRight, overlayColor);
            spriteBatch.Draw(dummyTexture, rectTop, overlayColor);
            spriteBatch.Draw(dummyTexture, rectBottom, overlayColor);

            spriteBatch.End();
        }
    } 
}
