/*
 * Carries one particle's motion state and its age.
 */
using Microsoft.Xna.Framework;

namespace BizzyBee
{
    public class Particle
    {
        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Acceleration;
        float lifetime, timeSinceStart, scale, rotation, rotationSpeed;

        public float Lifetime { get { return lifetime; } set { lifetime = value; } }
        public float TimeSinceStart { get { return timeSinceStart; } set { timeSinceStart = value; } }
        public float Scale { get { return scale; } set { scale = value; } }
        public float Rotation { get { return rotation; } set { rotation = value; } }
        public float RotationSpeed { get { return rotationSpeed; } set { rotationSpeed = value; } }
        /// <summary>
        /// Goes false once its age reaches Lifetime. A lifetime of 0 makes a particle inactive
        /// right after Initialize.
        /// </summary>
        public bool Active { get { return TimeSinceStart < Lifetime; } }
        public void Initialize(Vector2 position, Vector2 velocity, Vector2 acceleration, float lifetime, float scale, float rotationSpeed)
        {
            this.Position = position;
            this.Velocity = velocity;
            this.Acceleration = acceleration;
            this.Lifetime = lifetime;
            this.Scale = scale;
            this.RotationSpeed = rotationSpeed;
            this.TimeSinceStart = 0.0f;

            // Random rotation
            this.Rotation = AppMathHelper.RandomBetween(0, MathHelper.TwoPi);
        }

        public void Update(float dt)
        {
            // Velocity is updated before position, so this step already moves with the new
            // velocity. Example: dt 0.5, v (0,0), a (0,2) gives v (0,1) and moves the particle 0.5
            // in Y.
            Velocity += dt * Acceleration;
            Position += dt * Velocity;
            Rotation += RotationSpeed * dt;
            TimeSinceStart += dt;
        }
    }
}
