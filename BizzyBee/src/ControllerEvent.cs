using Microsoft.Xna.Framework;


namespace BizzyBee
{
    /// <summary>
    /// Rumble request for one pad, with motor strengths that last until finalFrame.
    /// </summary>
    public struct ControllerEvent
    {

        // frame number when event should end
        public int finalFrame;

        public PlayerIndex player;

        public float leftMotor;

        public float rightMotor;
    }
}
