/*
 * Draws a background texture stretched over the whole viewport and scrolls a cloud layer over it
 * in the same sprite batch. Subclasses pass their own background to LoadContent(string), or call
 * the parameterless overload to get the start screen picture. The clouds scroll only while no
 * non-popup screen covers this one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BizzyBee
{
    /// <summary>
    /// Base of the full screens: draws a background picture with the scrolling clouds over it.
    /// </summary>
    public class BackgroundScreen : GameScreen
    {
        ScrollingBackground _clouds = new ScrollingBackground();
        Texture2D _background;

        public override void LoadContent()
        {
            // Screens that don't choose a background get the start screen's.
            LoadContent(ConstantHelper.BackgroundStartScreen);
        }

        public void LoadContent(string background)
        {
            _background = ScreenManager.Game.Content.Load<Texture2D>(background);
            _clouds.Load(ScreenManager.GraphicsDevice, ScreenManager.Game.Content.Load<Texture2D>(ConstantHelper.Clouds));
            // Both textures are loaded before the base screen's content.
            base.LoadContent();
        }

        public void SetCloudDrawState(bool drawClouds)
        {
            _clouds.CloudDrawState = drawClouds;
        }

        /// <summary>
        /// Stages 1 to 18 use the six backgrounds in turn.
        /// </summary>
        public string GetStageBackgroundFileName(int stage)
        {
            return ConstantHelper.BackgroundRoot + "Stage" + AppDataSingle.GetSingle().TheGame.ConvertStageNumberModSix(stage) + "_Background";
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Clouds freeze while a non-popup screen covers this one, and move on from the same
            // place when it is uncovered.
            if (!coveredByOtherScreen)
                _clouds.Update();

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch batch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            batch.Begin();
            // The texture is stretched to the viewport whatever its own size.
            batch.Draw(_background, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.White);
            _clouds.Draw(batch);
            batch.End();

            // The base draw runs after End, so it doesn't draw inside this batch.
            base.Draw(gameTime);
        }
    }
}
