/*
 * Static helpers for viewport clamping, vector length and smiley texture suffixes, plus trace
 * setup.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Diagnostics;

namespace BizzyBee
{
    public class OtherHelper
    {
        public static Vector2 ClampToViewport(GraphicsDevice theGraphicsDevice, Vector2 vector)
        {
            Viewport viewport = theGraphicsDevice.Viewport;

            // For a viewport at 0,0 of 800x600, X is held to 20..780 and Y to 20..580.
            vector.X = MathHelper.Clamp(vector.X, viewport.X+20, viewport.Width-20);
            vector.Y = MathHelper.Clamp(vector.Y, viewport.Y+20, viewport.Height-20);

            return vector;
        }
        public void MyInitTrace()
        {
            Trace.Listeners.Add(new TextWriterTraceListener("C:/trace.out"));
            Trace.AutoFlush = true;
        }
        public void MyTraceMsg(String msg)
        {
        }
        public static double CalculateDistanceBetweenTwoPoints(Vector2 startPoint, Vector2 DistanceFromStartPoint)
        {
            // The start point cancels out, so the result is the length of the second argument.
            // Example: (3,4) gives 5 for any start.
            Vector2 endPoint = new Vector2((startPoint.X + DistanceFromStartPoint.X), (startPoint.Y + DistanceFromStartPoint.Y));
            double x = (startPoint.X-endPoint.X);
            double y = (startPoint.Y-endPoint.Y);
            double distance = Math.Sqrt((x * x) + (y * y));
            return distance;
        }
        public static String GetSmileyFileNameSuffix(Int32 StageLevel)
        {
            // Levels 0 to 6 map to "smile0".."smile6". Anything else, such as 9 or -1, falls back
            // to "smile1".
            if (StageLevel >= 0 && StageLevel <= 6)
            {
                return string.Concat("smile", StageLevel);            
            }
            return "smile1";
        }
    }
}
