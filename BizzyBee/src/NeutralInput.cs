using Microsoft.Xna.Framework;


namespace BizzyBee
{
    /// <summary>
    /// this struct is to decouple the mapping of input independant
    /// </summary>
    public struct NeutralInput
    {
        /// <summary>
        /// Stick direction with fire, independent of which device supplied it.
        /// </summary>
        public Vector2 StickMovement;
        public bool Fire;
        


    }
}
