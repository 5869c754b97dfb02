using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using GameStateManagement;

namespace BizzyBee
{
    /// <summary>
    /// One layer of the screen stack. Screens come and go at once, so a transition is just the
    /// switch between Active and Hidden.
    /// </summary>
    public abstract class GameScreen
    {
        public bool IsPopup { get; protected set; }

        /// <summary>
        /// 0 while the screen is fully shown, 1 while it is hidden.
        /// </summary>
        public float TransitionPosition { get; protected set; }

        public ScreenState ScreenState { get; private set; }

        public ScreenManager ScreenManager { get; internal set; }

        public GamerPresenceMode PresenceMode { get; set; }

        public virtual void Initialize()
        {
        }

        public virtual void LoadContent()
        {
        }

        public virtual void HandleInput(InputState input)
        {
        }

        /// <summary>
        /// A screen covered by a non-popup screen above it is hidden and not drawn.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            ScreenState = coveredByOtherScreen ? ScreenState.Hidden : ScreenState.Active;
            TransitionPosition = coveredByOtherScreen ? 1f : 0f;
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        public virtual void ExitScreen()
        {
            ScreenManager.RemoveScreen(this);
        }
    }
}
