/*
 * Mutable data holder for one particle: colour, origin and offset positions, used flag, type,
 * lifespan, size, rotation and integer speeds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BizzyBee
{
    public class BeeLineParticle
    {
        public Color ParticleColor { get; set; }
        public Vector2 xyorg;
        public Vector2 xyoffset;
        public bool used;
        public int type;
        public int lifespan;
        public float Size { get; set; }
        public float rot;
        public int halflife;
        public int vspd;
        public int hspd;
    }
}
