#region Using Statements
using System;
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
    /// <summary>
    /// A class that is responsible for each individual particle. It's basically
    /// just a data structure that stores information about that particle such as
    /// acceleration or lifetime. It also holds its own random number generator.
    /// 
    /// The individual particle manager wraps sequential LocalParticles into
    /// texture-based particle systems for real-time drawing.
    /// </summary>
    public class LocalParticle
    {
        private float lifetime;
        /// <summary>
        /// How long does this particle stay in motion before it dies?
        /// </summary>
        public float Lifetime
        {
            get { return lifetime; }
            set { lifetime = value; }
        }

        private float timeSinceStart;
        public float TimeSinceStart
        {
            get { return timeSinceStart; }
            set { timeSinceStart = value; }
        }

        private float scale;
        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        private float rotation;
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        private float rotationSpeed;
        public float RotationSpeed
        {
            get { return rotationSpeed; }
            set { rotationSpeed = value; }
        }

        public bool Active
        {
            // A particle with a Lifetime of 0 or less is inactive from the start.
            get { return TimeSinceStart < Lifetime; }
        }

        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Acceleration;

        /// <summary>
        /// Each particle makes its own Random.
        /// </summary>
        private Random _random = new Random();

        public void Initialize(Vector2 position, Vector2 velocity,
            Vector2 acceleration, float lifetime, float scale, float rotationSpeed)
        {
            this.Position = position;
            this.Velocity = velocity;
            this.Acceleration = acceleration;
            this.Lifetime = lifetime;
            this.Scale = scale;
            this.RotationSpeed = rotationSpeed;
            
            TimeSinceStart = 0.0f;
            // Each particle starts at a random angle between 0 and 2 pi.
            Rotation = AppMathHelper.RandomBetween(0, MathHelper.TwoPi);
        }

        public void Update(float dt)
        {
            // Velocity is updated before position, so the new acceleration already moves the
            // particle in this same step; dt is in seconds, matching Lifetime.
            this.Velocity += this.Acceleration * dt;
            this.Position += this.Velocity * dt;
            this.Rotation += this.RotationSpeed * dt;
            this.TimeSinceStart += dt;
        }
        
    }
}
