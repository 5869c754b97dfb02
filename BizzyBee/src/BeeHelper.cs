using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BizzyBee
{
    //holds static helper methods for bees

    class BeeHelper
    {
        //utility to translate an Int into a playerindex enum

        public static PlayerIndex GetPlayerIndexEnumByInt(int theIndex)
        {
            // The input is 1-based. Any value other than 1 or 2, including 0, falls back to
            // PlayerIndex.One.
            PlayerIndex Result = PlayerIndex.One;

            switch (theIndex)
            {
                case 1:
                    Result = PlayerIndex.One;
                    break;
                case 2:
                    Result = PlayerIndex.Two;
                    break;    
            }

            return Result;
        }
    }
}
