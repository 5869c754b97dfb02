using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BizzyBee
{
    #region Start Up
    /// <summary>
    /// Start up state of the flower, draws the petals once and then moves on to the ready state
    /// </summary>
    public class FlowerStateStartUp : IFlowerState
    {
        #region Member Variables

        /// <summary>
        /// The flower this state belongs to
        /// </summary>
        private Flower _flower;        

        #endregion Member Variables

        #region Class Methods

        /// <summary>
        /// Doesn't do anything for this state
        /// </summary>
        void IFlowerState.Animation()
        { 
        }

        /// <summary>
        /// Doesn't do anything for this state
        /// </summary>
        void IFlowerState.PlaySound()
        {
        }

        /// <summary>
        /// Keeps the owning flower so Draw can reach its batch, petals and stigma, and can move the
        /// flower to Ready.
        /// </summary>
        public FlowerStateStartUp(Flower theFlower)
        {
            _flower = theFlower;            
            //Call private Initialize method
            this.Initialize();
        }

        /// <summary>
        /// Private Initialize version that does nothing.  Need this so the constructor
        /// can call initialize
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Interface version that does nothing
        /// </summary>
        void IFlowerState.Initialize()
        {
            //Calls the private initialize method
            this.Initialize();
        }

        /// <summary>
        /// Doesn't do anything for this state
        /// </summary>
        /// <param name="gameTime">Class representing time elapsed since game started</param>
        void IFlowerState.Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// Draws the petals and the stigma
        /// </summary>
        /// <param name="gameTime">Class representing time elapsed since game started</param>
        void IFlowerState.Draw(GameTime gameTime)
        {
            //Start Sprite drawing
            _flower.Batch.Begin();

            //Draw each petal
            foreach (Petal drawPetal in _flower.PetalList)
            {
                // With the default Begin, sprites are drawn in call order, so drawing the petals
                // before the stigma leaves the stigma on top.
                drawPetal.Draw(_flower.Batch, gameTime);
            }
            //Draw scale to represent current petal selected
            _flower.FlowerStigma.Draw(_flower.Batch, gameTime);

            // Ending the batch flushes the petal and stigma draws before the switch to Ready. This
            // state therefore draws exactly one frame, and its Update never has to move it on.
            _flower.Batch.End();

            //Change flower state to Ready
            _flower.SetStateToReady();
        }

        /// <summary>
        /// Doesn't do anything if graphics don't need to be killed
        /// </summary>
        void IFlowerState.KillGraphics()
        {
        }

        /// <summary>
        /// Returns the state as an enum
        /// </summary>
        /// <returns>FlowerCurrentState.Startup enum that represents current flower state</returns>
        FlowerCurrentState IFlowerState.GetState()
        {
            // Callers tell states apart by this enum value, not by the state object's type.
            return FlowerCurrentState.Startup;
        }

        /// <summary>
        /// Resets the state to beginning
        /// </summary>
        void IFlowerState.ResetState()
        {
            //Nothing really to do here since there is nothing tracking where
            //we are on the state draw
        }

        #endregion Class Methods
    }
    #endregion Start Up
}
