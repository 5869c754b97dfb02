using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace BizzyBee
{
    /// <summary>
    /// Remembers each pad's state from the last update, to tell a new Start press, and keeps the
    /// pads from rumbling while the game is paused.
    /// </summary>
    public class InputManager : GameComponent
    {
        static GamePadState[] _lastStates = new GamePadState[4];
        bool _paused;

        public InputManager(Game game)
            : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            for (PlayerIndex player = PlayerIndex.One; player <= PlayerIndex.Four; player++)
            {
                _lastStates[(int)player] = GamePad.GetState(player);
                if (_paused)
                    GamePad.SetVibration(player, 0f, 0f);
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// True when Start is newly pressed on any pad; index is the first such pad.
        /// </summary>
        public static bool CheckPlayerOneStart(out PlayerIndex index)
        {
            for (index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
            {
                if (GamePad.GetState(index).IsButtonDown(Buttons.Start) && _lastStates[(int)index].IsButtonUp(Buttons.Start))
                    return true;
            }

            index = PlayerIndex.One;
            return false;
        }

        public void BeginPause()
        {
            _paused = true;
        }

        public void EndPause()
        {
            _paused = false;
        }
    }
}
