using Microsoft.Xna.Framework;

namespace BizzyBee
{
    /// <summary>
    /// Harvested flower: the petals stay and the smiley face grows in over the centre.
    /// </summary>
    public class FlowerStateHarvest : IFlowerState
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

        public FlowerStateHarvest(Flower theFlower)
        {
            _flower = theFlower;
        }
        void IFlowerState.Initialize()
        {
        }
        void IFlowerState.Update(GameTime gameTime)
        {
        }
        /// <summary>
        /// The smiley face runs its own pause and growth as it is drawn.
        /// </summary>
        void IFlowerState.Draw(GameTime gameTime)
        {
            _flower.Batch.Begin();
            foreach (Petal thePetal in _flower.PetalList)
            {
                thePetal.Draw(_flower.Batch, gameTime);
            }
            _flower.FlowerSmileyFace.Draw(_flower.Batch, gameTime);
            _flower.Batch.End();
        }
        #endregion

        #region Misc
        void IFlowerState.KillGraphics()
        {
        }
        FlowerCurrentState IFlowerState.GetState()
        {
            return FlowerCurrentState.Harvest;
        }
        void IFlowerState.ResetState()
        {
        }
        #endregion
    }
}
