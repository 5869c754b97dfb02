using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace BizzyBee
{
    /// <summary>
    /// The four pads as read this frame and the frame before, so a new press can be told from a
    /// held button.
    /// </summary>
    public class InputState
    {
        const int MaxInputs = 4;

        public readonly GamePadState[] CurrentGamePadStates = new GamePadState[MaxInputs];
        readonly GamePadState[] _lastGamePadStates = new GamePadState[MaxInputs];

        public void Update()
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                _lastGamePadStates[i] = CurrentGamePadStates[i];
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            }
        }

        public bool IsNewButtonPress(Buttons button, PlayerIndex playerIndex)
        {
            int i = (int)playerIndex;
            return CurrentGamePadStates[i].IsButtonDown(button) && _lastGamePadStates[i].IsButtonUp(button);
        }

        /// <summary>
        /// A new press on any of the four pads.
        /// </summary>
        public bool IsNewButtonPress(Buttons button)
        {
            for (PlayerIndex player = PlayerIndex.One; player <= PlayerIndex.Four; player++)
            {
                if (IsNewButtonPress(button, player))
                    return true;
            }
            return false;
        }
    }
}
