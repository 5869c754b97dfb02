/*
 * Particle settings for an additive explosion burst of 20 to 25 sprites with draw order 200. Each
 * particle's acceleration is set to decelerate it to rest by the end of its life.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace BizzyBee
{
    public class ExplosionParticleSystem : ParticleSystem
    {
        public ExplosionParticleSystem(BizzyBee game, int howManyEffects)
            : base(game, howManyEffects)
        {
        }
        protected override void InitializeConstants()
        {
            textureFilename = "explosion";

            minInitialSpeed = 40;
            maxInitialSpeed = 500;

            minAcceleration = 0;
            maxAcceleration = 0;

            minLifetime = 0.5f;
            maxLifetime = 1.0f;

            minScale = 0.3f;
            maxScale = 1.0f;

            minNumParticles = 20;
            maxNumParticles = 25;

            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;

            spriteBlendMode = SpriteBlendMode.Additive;

            DrawOrder = 200;
        }

        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            base.InitializeParticle(p, where);
            // Constant acceleration of minus velocity over lifetime cancels the velocity exactly
            // at the end of life. Example: 300 px/s over 0.5 s gives -600 px/s².
            p.Acceleration = -p.Velocity / p.Lifetime;
        }
    }
}
