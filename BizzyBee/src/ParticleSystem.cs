#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace BizzyBee
{
    /// <summary>
    /// A pool of particles sharing one texture. Subclasses set the protected ranges in
    /// InitializeConstants; AddParticles starts a burst at a point.
    /// </summary>
    public abstract class ParticleSystem : DrawableGameComponent
    {
        #region Fields

        BizzyBee _game;
        int _howManyEffects;
        Texture2D _texture;
        Vector2 _origin;
        SpriteBatch _spriteBatch;

        Particle[] _particles;
        Queue<Particle> _freeParticles;

        protected string textureFilename;

        protected float minInitialSpeed;
        protected float maxInitialSpeed;

        protected float minAcceleration;
        protected float maxAcceleration;

        protected float minLifetime;
        protected float maxLifetime;

        protected float minScale;
        protected float maxScale;

        protected int minNumParticles;
        protected int maxNumParticles;

        protected float minRotationSpeed;
        protected float maxRotationSpeed;

        protected SpriteBlendMode spriteBlendMode;

        #endregion

        /// <summary>
        /// howManyEffects is how many bursts can be on screen at once.
        /// </summary>
        protected ParticleSystem(BizzyBee game, int howManyEffects)
            : base(game)
        {
            _game = game;
            _howManyEffects = howManyEffects;
        }

        /// <summary>
        /// The constants are read here, not in the constructor, so subclass fields set after the
        /// base constructor are seen.
        /// </summary>
        public override void Initialize()
        {
            InitializeConstants();

            _particles = new Particle[_howManyEffects * maxNumParticles];
            _freeParticles = new Queue<Particle>(_particles.Length);
            for (int i = 0; i < _particles.Length; i++)
            {
                _particles[i] = new Particle();
                _freeParticles.Enqueue(_particles[i]);
            }

            base.Initialize();
        }

        protected abstract void InitializeConstants();

        protected override void LoadContent()
        {
            _texture = _game.Content.Load<Texture2D>(textureFilename);
            _origin = new Vector2(_texture.Width / 2, _texture.Height / 2);
            _spriteBatch = new SpriteBatch(GraphicsDevice);

            base.LoadContent();
        }

        /// <summary>
        /// Starts a burst at where, as many particles as the pool has free up to the chosen count.
        /// </summary>
        public void AddParticles(Vector2 where)
        {
            int numParticles = AppMathHelper.RandomBetween(minNumParticles, maxNumParticles);

            for (int i = 0; i < numParticles && _freeParticles.Count > 0; i++)
            {
                InitializeParticle(_freeParticles.Dequeue(), where);
            }
        }

        /// <summary>
        /// Sends the particle off in a random direction with speeds and sizes from the ranges.
        /// </summary>
        protected virtual void InitializeParticle(Particle p, Vector2 where)
        {
            float angle = AppMathHelper.RandomBetween(0, MathHelper.TwoPi);
            Vector2 direction = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));

            float velocity = AppMathHelper.RandomBetween(minInitialSpeed, maxInitialSpeed);
            float acceleration = AppMathHelper.RandomBetween(minAcceleration, maxAcceleration);
            float lifetime = AppMathHelper.RandomBetween(minLifetime, maxLifetime);
            float scale = AppMathHelper.RandomBetween(minScale, maxScale);
            float rotationSpeed = AppMathHelper.RandomBetween(minRotationSpeed, maxRotationSpeed);

            p.Initialize(where, velocity * direction, acceleration * direction, lifetime, scale, rotationSpeed);
        }

        public override void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            foreach (Particle p in _particles)
            {
                if (p.Active)
                {
                    p.Update(dt);
                    if (!p.Active)
                        _freeParticles.Enqueue(p);
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Each particle fades in and out over its life and grows a little as it goes.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            _spriteBatch.Begin(spriteBlendMode);

            foreach (Particle p in _particles)
            {
                if (!p.Active)
                    continue;

                float normalizedLifetime = p.TimeSinceStart / p.Lifetime;
                float alpha = 4 * normalizedLifetime * (1 - normalizedLifetime);
                float scale = p.Scale * (.75f + .25f * normalizedLifetime);

                _spriteBatch.Draw(_texture, p.Position, null, Color.White * alpha, p.Rotation, _origin, scale, SpriteEffects.None, 0.0f);
            }

            _spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
