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
    /// <summary>
    /// In Inbetween State the Flower draws its Petals and its Stigma
    /// </summary>
    public class FlowerStateInbetween : IFlowerState
    {
        #region Members 
        private Flower _flower;
        #endregion
        #region Update and Draw
        void IFlowerState.Animation()
        {
        }
        void IFlowerState.PlaySound()
        {
        }
 
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="theFlower"></param>
        public FlowerStateInbetween(Flower theFlower) 
        {
            _flower = theFlower;
            Initialize();
        }
        /// <summary>
        /// Initialize()
        /// </summary>
        private void Initialize()
        {
        }
        void IFlowerState.Initialize()
        {
            Initialize();
        }
        /// <summary>
        /// Method gets called on each FlowerState in every Tick of the Game Engine 
        /// Everything that needs to be updated by the Time Scale has to be performed 
        /// in this method
        /// </summary>
        void IFlowerState.Update(GameTime gameTime)
        {
            // got nothing to Update
            
        }
        /// <summary>
        /// Method gets called on each FlowerState in every Tick of the Game Engine 
        /// </summary>
        void IFlowerState.Draw(GameTime gameTime)
        {
            // Opens and closes its own batch, so Draw must not be called while Flower.Batch is
            // already between Begin and End.
            _flower.Batch.Begin();
            foreach (Petal thePetal in _flower.PetalList)
            {
                thePetal.Draw(_flower.Batch, gameTime);
            }
            _flower.FlowerStigma.Draw(_flower.Batch, gameTime);
            _flower.Batch.End();
            
        }
        #endregion 
        #region Misc 
        void IFlowerState.KillGraphics()
        {
            // got nothing to dispose
        }
        FlowerCurrentState IFlowerState.GetState()
        {
            return FlowerCurrentState.Inbetween;
        }
        void IFlowerState.ResetState()
        {
        }
        #endregion 
    }
}
