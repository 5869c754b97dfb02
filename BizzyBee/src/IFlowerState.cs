/*
 * The contract for one stage of a flower's lifecycle. It covers per-frame update and draw, sound
 * and animation hooks, reporting its FlowerCurrentState, and the reset, initialize and
 * graphics-teardown calls.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BizzyBee
{
    public interface IFlowerState
    {

       void PlaySound();

       void Animation();
     

        //flower specific variation 
        void Draw(GameTime gameTime);
       
             
        // update method
        void Update(GameTime gameTime);

        FlowerCurrentState GetState();

        void ResetState();

        void Initialize();

        void KillGraphics();

    }
}
