/*
 * Configures a smoke burst by overriding InitializeConstants to fill in the base ParticleSystem's
 * settings: texture, ranges for speed, acceleration, lifetime, scale, particle count and rotation
 * speed, alpha blending, and draw order.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace BizzyBee
{
    public class ExplosionSmokeParticleSystem : ParticleSystem
    {

        /// <summary>
        /// howManyEffects is passed straight to the base constructor; this class adds no state of
        /// its own.
        /// </summary>
        public ExplosionSmokeParticleSystem(BizzyBee game, int howManyEffects)
            : base(game, howManyEffects)
        {
        }

        protected override void InitializeConstants()
        {
            textureFilename = "smoke";

            minInitialSpeed = 20;
            maxInitialSpeed = 200;

            minAcceleration = -10;
            maxAcceleration = -50;

            minLifetime = 1.0f;
            maxLifetime = 2.5f;

            minScale = 1.0f;
            maxScale = 2.0f;

            minNumParticles = 10;
            maxNumParticles = 20;

            minRotationSpeed = -MathHelper.PiOver4;
            maxRotationSpeed = MathHelper.PiOver4;

            // Use the AlphaBlend blend mode.
            spriteBlendMode = SpriteBlendMode.AlphaBlend;

            // Set the DrawOrder.
            DrawOrder = 100;
        }

    }
}
