/*
 * Runs the flower's completed stage. The constructor creates a pollen-puff particle system sized
 * to the flower's scale and registers it as a game component. Each update lowers a timer. The
 * first time the timer is below zero while puffing is still allowed, particles burst at the
 * flower's position, the flower switches to harvest, and puffing stops. Drawing renders the petals
 * and then the stigma in one batch. KillGraphics unregisters the puff component.
 */
using Microsoft.Xna.Framework;


namespace BizzyBee
{
    public class FlowerStateComplete : IFlowerState
    {

        #region Fields

        AppDataSingle _myAppDataSingle;


        bool _hasAnimationRun = true;

        bool _continueToPuff = true;


        Flower _flower;
        bool _hasSoundPlayed;


        float _timeToAddParticle;
        #endregion


        void IFlowerState.Animation()
        {
        }

        void IFlowerState.PlaySound()
        {

        }



        #region Stuff

        public FlowerStateComplete(Flower theFlower)
        {
            _myAppDataSingle = AppDataSingle.GetSingle();
            _flower = theFlower;
            _flower.PollenPuff = new PollenPuffParticleSystem(_myAppDataSingle.TheGame, 3, theFlower.Scale);
            _myAppDataSingle.TheGame.Components.Add(_flower.PollenPuff);

            Initialize();
        
        }


        private void Initialize()
        {
            _hasSoundPlayed = false;
            _hasAnimationRun = true;

            _continueToPuff = true;
        }

        void IFlowerState.Initialize()
        {
            this.Initialize();
        }


        void IFlowerState.Update(GameTime gameTime)
        {
            UpdatePollenPuff((float)gameTime.ElapsedGameTime.TotalSeconds);
        }


        private void UpdatePollenPuff(float dt)
        {
            // _timeToAddParticle starts at zero and is only ever lowered, so the first update with
            // any positive elapsed time fires the puff.
            _timeToAddParticle -= dt;
            if ((_timeToAddParticle < 0) && _continueToPuff)
            {

                // Add all the particles
                _flower.PollenPuff.AddParticles(_flower.Position);

                _flower.SetStateToHarvest();

                // Cleared so later frames, which keep lowering the timer, neither puff nor request
                // harvest again; only Initialize turns it back on.
                _continueToPuff = false;
            }
        }


        void IFlowerState.Draw(GameTime gameTime)
        {
            _flower.Batch.Begin();
            foreach (Petal petal in _flower.PetalList)
            {
                petal.Draw(_flower.Batch, gameTime);
            }
            _flower.FlowerStigma.Draw(_flower.Batch, gameTime);
            _flower.Batch.End();
        }


        void IFlowerState.KillGraphics()
        {
            if (_flower.PollenPuff != null)
            {
                _myAppDataSingle.TheGame.Components.Remove(_flower.PollenPuff);

            }

        }


        FlowerCurrentState IFlowerState.GetState()
        {
            return FlowerCurrentState.Complete;
        }


        void IFlowerState.ResetState()
        {
        }



        #endregion

    }
}
