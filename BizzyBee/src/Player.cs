using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace BizzyBee
{
    /// <summary>
    /// A person at a pad: playing locally under a name, or as a signed-in gamer.
    /// </summary>
    public class Player
    {
        SignedInGamer _gamer;

        public bool IsPlaying { get; private set; }
        public PlayerIndex Controller { get; private set; }
        public InputMode Options { get; set; }

        public void InitLocal(PlayerIndex index, string name, InputMode inputMode)
        {
            _gamer = null;
            Controller = index;
            Options = inputMode;
            IsPlaying = true;
        }

        public void InitFromGamer(SignedInGamer gamer)
        {
            _gamer = gamer;
            Controller = gamer.PlayerIndex;
            IsPlaying = true;
        }

        /// <summary>
        /// Only a signed-in gamer has a presence to show.
        /// </summary>
        public void SetPresence(GamerPresenceMode mode)
        {
            if (_gamer != null)
                _gamer.Presence.PresenceMode = mode;
        }

        /// <summary>
        /// A player holds nothing that runs on; InputManager keeps the pads still while paused.
        /// </summary>
        public void BeginPause()
        {
        }

        public void EndPause()
        {
        }
    }
}
