/*
 * Particle settings for slow, alpha-blended pollen puffs of 10 to 20 sprites, with size scaled by
 * a factor given at construction. Each particle also gets a random extra horizontal acceleration.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace BizzyBee
{
    public class PollenPuffParticleSystem : ParticleSystem
    {
        float _scaleAdjustment = 0;
        public PollenPuffParticleSystem(BizzyBee game, int howManyEffects, float ScaleAdjustment)
            : base(game, howManyEffects)
        {
            // The base constructor runs first, so InitializeConstants sees this field only
            // because it is called later, from Initialize.
            _scaleAdjustment = ScaleAdjustment;
        }

        protected override void InitializeConstants()
        {
            textureFilename = "Particles/PollenPuff";

            minInitialSpeed = 20;
            maxInitialSpeed = 100;

            minAcceleration = -10;
            maxAcceleration = -50;

            minLifetime = 0.5f;
            maxLifetime = 4f;

            // Both scale bounds are multiplied by the adjustment. Example: an adjustment of 2
            // gives sizes from 1.0 to 2.0, and 0 would make the particles zero-sized.
            minScale = 0.5f * _scaleAdjustment;
            maxScale = 1.0f * _scaleAdjustment;

            minNumParticles = 10;
            maxNumParticles = 20;

            minRotationSpeed = -MathHelper.PiOver4 / 2;
            maxRotationSpeed = MathHelper.PiOver4 / 2;

            spriteBlendMode = SpriteBlendMode.AlphaBlend;

            // Draw order 100, compared with 200 in the explosion system.
            DrawOrder = 100;
        }

        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            base.InitializeParticle(p, where);

            // additional acceleration also applied to make particles appear more frantic
            p.Acceleration.X += AppMathHelper.RandomBetween(10, 50);
            
        }
    }
}
