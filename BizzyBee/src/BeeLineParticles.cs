/*
 * Leaves a trail of small yellow honeycomb sprites behind a moving sprite. Each Update call counts
 * down a spacing counter, and on every sixth call it tops up the live particles at the sprite's
 * current position and ages every live particle by one step. All particles sit in one list that
 * only grows. Dead particles are flagged unused and are reused before new ones are appended. Draw
 * renders each live particle at its origin plus its offset. LoadContent must run before Draw, and
 * the shared sprite batch must already exist when the constructor runs.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;


#endregion

namespace BizzyBee
{
    public class BeeLineParticles
    {
        //My attributes
        AppDataSingle _myAppSingle = AppDataSingle.GetSingle();
        // A texture for the particles
        Texture2D _particleTexture;

        /// <summary>
        /// Pool of every particle created so far; the used flag marks the live ones.
        /// </summary>
        private List<BeeLineParticle> _particleList = new List<BeeLineParticle>();

        /// <summary>
        /// Count of live particles whose origin equals the current emit point, recounted at each
        /// emission.
        /// </summary>
        private int _emitterPrime;
        private int i;
        private int _emitX = -1;
        private int _emitY = -1;
        private Random _random = new Random();
        /// <summary>
        /// Running count of live particles; ParticleUpdate and Draw skip their loops while it is
        /// zero.
        /// </summary>
        private int _existingParticles = 0;
        /// <summary>
        /// Countdown of Update calls until the next emission; starting at 5 puts the first emission
        /// on the sixth call.
        /// </summary>
        private int _spaceParticles = 5;

        BizzyBee _game;
        SpriteBatch _batch;

        const int ParticleCount = 10;
        const int ParticleSpacing = 5;

        // My constructor
        public BeeLineParticles(BizzyBee theGame)
        {
            _game = theGame;
            // The sprite batch is read once from the shared singleton, so it must already be set
            // when this object is built.
            _batch = _myAppSingle.GameSpriteBatch;
        }
      

        /// <summary>
        /// Load content used by the particle system
        /// </summary>
        /// <param name="thePlayerIndex">The player index</param>
        /// <param name="theContentManager">The content manager</param>
        public void LoadContent(PlayerIndex thePlayerIndex, ContentManager theContentManager)
        {
            // Both branches load the same texture, so the player index does not change the result.
            switch (thePlayerIndex)
            {
                case (PlayerIndex.One):
                case (PlayerIndex.Two):
                    _particleTexture = theContentManager.Load<Texture2D>("Textures/Bee/HoneyCombTrace");
                    break;
                default:
                    _particleTexture = theContentManager.Load<Texture2D>("Textures/Bee/HoneyCombTrace");
                    break;
            }
        }

        public void Update(Vector2 spritePosition)
        {
            // Example: the counter starts at 5, calls one to five lower it to 0, and the sixth
            // call emits and resets it to 5. Emission and aging therefore happen once every six
            // calls.
            if (_spaceParticles <= 0)
            {
                // Creation runs before aging, so particles made in this call lose one lifespan
                // step at once.
                ParticleCreate(spritePosition);
                ParticleUpdate();
                _spaceParticles = ParticleSpacing;
            }
            else
            {
                _spaceParticles--;
            }
        }

        private void ParticleCreate(Vector2 spritePosition)
        {
            _emitX = (int)spritePosition.X;
            _emitY = (int)spritePosition.Y;

            #region Find Existing Particle Infomation
                // Particles already live at this exact origin count toward the ten. A sprite that
                // has not moved gets no extra particles, while a moved sprite gets a fresh set of
                // ten.
                _emitterPrime = 0;

                foreach (BeeLineParticle p in _particleList)
                {
                    if (p.xyorg.X == _emitX && p.xyorg.Y == _emitY && p.used == true)
                    {
                        _emitterPrime++;
                    }
                }
            #endregion



            #region Reuse any free particles for this emitter
                //reuse
                if (_emitterPrime < ParticleCount)
                {
                    i = 0;
                    // Free slots are filled first, stopping as soon as ten live particles share
                    // this origin.
                    while (i < _particleList.Count && _emitterPrime < ParticleCount)
                    {
                        if (_particleList[i].used == false)
                        {
                            SetParticleAttributes(_particleList[i], _emitX, _emitY);
                            _particleList[i].used = true;
                            _existingParticles++;
                            _emitterPrime++;
                        }
                        i++;
                    }
                }
            #endregion

            #region create a new instances of ressurrect available particle records   
                if (_emitterPrime < ParticleCount)
                {
                    // Any shortfall left after reuse is covered by appending new particles to the
                    // end of the list.
                    while (_emitterPrime < ParticleCount)
                    {
                        _particleList.Add(new BeeLineParticle());
                        SetParticleAttributes(_particleList[_particleList.Count - 1], _emitX, _emitY);
                        _particleList[_particleList.Count - 1].used = true;
                        _existingParticles++;
                        _emitterPrime++;
                    }
                }
            #endregion


        }

        private void ParticleUpdate()
        {
            if (_existingParticles > 0)
            {
                foreach (BeeLineParticle p in _particleList)
                {
                    if (p.used)
                    {
                        p.xyoffset.Y += p.vspd;
                        p.xyoffset.X += p.hspd;
                        p.lifespan -= 1;
                        // Lifespans start at 25 and drop by one per emission cycle, so they reach
                        // zero exactly, roughly 150 Update calls after creation.
                        if (p.lifespan == 0)
                        {
                            p.used = false;
                            _existingParticles--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draw the particles
        /// </summary>
        /// <param name="gameTime">GameTime</param>
        public void Draw(GameTime gameTime)
        {
            // Begin and End run even when no particle is live.
            _batch.Begin();

            if (_existingParticles > 0)
            {
                Vector2 particleCoords;

                foreach (BeeLineParticle p in _particleList)
                {
                    if (p.used)
                    {
                        // SetParticleAttributes sets both speeds to zero, so the offset stays zero
                        // and each particle draws at its origin.
                        particleCoords = new Vector2(p.xyorg.X + p.xyoffset.X, p.xyorg.Y + p.xyoffset.Y);

                        // Drawn with a top-left origin, no rotation and 30% of the texture size.
                        _batch.Draw(_particleTexture, particleCoords, null, p.ParticleColor,
                            p.rot, Vector2.Zero,
                            p.Size, SpriteEffects.None, 0); 
                    }
                }
            }

            _batch.End();
        }

        private void SetParticleAttributes(BeeLineParticle theParticle, int emitX, int emitY)
        {
            // Every reuse resets all of these fields, so nothing from a particle's earlier life
            // carries over.
            theParticle.lifespan = 25;
            theParticle.halflife = 4;
            theParticle.vspd = 0;
            theParticle.hspd = 0;
            theParticle.rot = 0;
            theParticle.ParticleColor = Color.Yellow;

            theParticle.Size = 0.3f;

            theParticle.xyorg.X = emitX;
            theParticle.xyorg.Y = emitY;
            theParticle.xyoffset.X = 0;
            theParticle.xyoffset.Y = 0;
        }

        public void KillAll()
        {
            // Drops every pooled particle; the next emission starts appending new ones.
            _particleList.Clear();
        }
       
    }
}
