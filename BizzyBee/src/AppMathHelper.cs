/*
 * Supplies random numbers from one shared Random instance: the float overload scales NextDouble
 * into a range, and the int overload passes the range to Random.Next.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace BizzyBee
{
    public class AppMathHelper
    {
        #region Methods

        static Random _random = new Random ();

        public static Random Random { get { return AppMathHelper._random; } }

        public static float RandomBetween( float min, float max )
        {
            // Never reaches max exactly: with min 2, max 6 and a draw of 0.5 it returns 4.
            return min + (float)_random.NextDouble() * ( max - min );
        }

        public static int RandomBetween( int min, int max )
        {
            // Random.Next excludes max, so (1, 4) yields 1, 2 or 3.
            return _random.Next( min, max );
        }


        #endregion
    }
}
