using Microsoft.Xna.Framework;

namespace GameStateManagement
{
    /// <summary>
    /// Input helper component that keeps the tracked game pads updated
    /// </summary>
    public class InputHelper : GameComponent
    {
        /// <summary>
        /// Static, so every InputHelper instance updates the one shared set of four pads.
        /// </summary>
        private static GamePads _gamePads = new GamePads();

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="game">The XNA Framework game the component is attached to.</param>
        public InputHelper(Game game)
            : base(game)
        {
        }


        /// <summary>
        /// Called when the component needs to be updated.
        /// </summary>
        /// <param name="gameTime">Time passed since the last call to Update</param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Pads update after the base component so their state is fresh for this frame's
            // screens.
            _gamePads.Update(Game);
        }
    }
}
