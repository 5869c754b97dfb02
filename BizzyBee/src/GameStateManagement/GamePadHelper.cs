using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement
{
    /// <summary>
    /// Tracks one pad's state this frame and the frame before.
    /// </summary>
    public class GamePadHelper
    {
        PlayerIndex _player;
        GamePadState _state;
        GamePadState _lastState;

        public GamePadHelper(PlayerIndex player)
        {
            _player = player;
        }

        public void Update(Game game)
        {
            _lastState = _state;
            _state = GamePad.GetState(_player);
        }
    }
}
