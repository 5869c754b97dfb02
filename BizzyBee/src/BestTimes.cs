#region Using Statements
using System;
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
    /// Five best times per stage in ticks, kept for one player and two players, sorted from fastest
    /// to slowest, with 0 marking an empty slot.
    /// </summary>
    [Serializable]
    public class BestTimes
    {
        /// <summary>
        /// Public with get and set so that both arrays are saved with the object.
        /// </summary>
        public long[][] BestTimeArrayOnePlayer { get; set; }
        public long[][] BestTimeArrayTwoPlayer { get; set; }
        private int _stageCount;

        /// <summary>
        /// RecordTime
        /// We've got 5 Records per Stage, ordered by best Time from
        /// [upper bound] - 5 Zero [lower bound]
        /// => If there is no record yet, we got just zeros 
        /// </summary>
        /// <param name="StageIndex">0 Based Index</param>
        public bool RecordTime(int playerCount, int StageIndex, TimeSpan CompleteTime)
        {
            long[] bestTimesPrimitive;
            long[][] BestTimeArray = GetBestTimeArray(playerCount);
            long elapsedTicks = CompleteTime.Ticks;

            // Copy int Array (without the 0 Values - just the actual times we recorded)
            bestTimesPrimitive = new long[BestTimeArray[StageIndex].GetUpperBound(0) + 2]; 
            for (int i = BestTimeArray[StageIndex].GetLowerBound(0); i <= BestTimeArray[StageIndex].GetUpperBound(0); i++)
            {
                if (BestTimeArray[StageIndex][i] != 0)
                { 
                    bestTimesPrimitive[i] = BestTimeArray[StageIndex][i];
                }
            }
            // stuff the new Time at the end and reorder ...
            bestTimesPrimitive[bestTimesPrimitive.GetUpperBound(0)] = elapsedTicks;
            // After sorting, the 0s come first and the real times follow in ascending order.
            Array.Sort(bestTimesPrimitive);

            // Find New Best Time
            int targetIndex = 0;
            // targetIndex is the first non-zero entry; when the stage is full it is 0.
            for (int i = bestTimesPrimitive.GetLowerBound(0); i <= bestTimesPrimitive.GetUpperBound(0); i++)
            {
                if (bestTimesPrimitive[i] != 0)
                {
                    targetIndex = i;
                    break;
                }
            }
            
            // Clear BestTimes for Stage
            for (int i = BestTimeArray[StageIndex].GetLowerBound(0); i <= BestTimeArray[StageIndex].GetUpperBound(0); i++)
            {
                BestTimeArray[StageIndex][i] = 0;
            }
            // Fill from the start
            if (targetIndex == 0)
            {
                // fill normally
                for (int i = targetIndex; i <= BestTimeArray[StageIndex].GetUpperBound(0); i++)
                {
                    BestTimeArray[StageIndex][i] = bestTimesPrimitive[i];
                }
            }
            else
            {
                // fill from the first recorded time
                int targetIndex2 = 0;
                // For example, with times {3,7} plus a new 5, the sorted array is {0,0,0,3,5,7},
                // targetIndex is 3, and the stage keeps {3,5,7,0,0}.
                for(int i = targetIndex; i <= bestTimesPrimitive.GetUpperBound(0); i++)
                {
                    BestTimeArray[StageIndex][targetIndex2] = bestTimesPrimitive[i];
                    targetIndex2++;
                }

            }

            // if the stage was full and the new entry is last after reorder, it was dropped:
            // there was no BestTime registered
            if (targetIndex == 0 && bestTimesPrimitive[bestTimesPrimitive.GetUpperBound(0)] == elapsedTicks)
            {
                return false;
            }
            else 
            {
                return true;
            }
            
        }
        /// <summary>
        /// True when nothing is recorded yet or when the time is strictly faster than the best; a
        /// tie counts as not best.
        /// </summary>
        public bool IsBestTime(int playerCount, int StageIndex, TimeSpan TimeToCheck)
        {
            long[][] BestTimeArray = GetBestTimeArray(playerCount);
            int bestTimeIndex = BestTimeArray[StageIndex].GetLowerBound(0);
            if (BestTimeArray[StageIndex][bestTimeIndex] != 0)
            {
                if (BestTimeArray[StageIndex][bestTimeIndex] > TimeToCheck.Ticks)
                { 
                    return true;
                }
                else 
                {
                    return false;
                }
            }
            else
            {
                return true;
            }

        }
        /// <summary>
        /// Any count other than 2 selects the one-player table.
        /// </summary>
        public long[][] GetBestTimeArray(int playerCount)
        {
            if (playerCount == 2) { return this.BestTimeArrayTwoPlayer; }
            else { return this.BestTimeArrayOnePlayer; }
        }


        public BestTimes()
        {
            // Stage count is fixed at 19; stage indices run from 0 to 18.
            _stageCount = 19;
            BestTimeArrayOnePlayer = new long[_stageCount][];
            BestTimeArrayTwoPlayer = new long[_stageCount][]; 

            for (int i = 0; i < _stageCount ; i++)
            {
                BestTimeArrayOnePlayer[i] = new long[5]; // we save 5 best times
            }
            for (int i = 0; i < _stageCount; i++)
            {
                BestTimeArrayTwoPlayer[i] = new long[5]; // we save 5 best times
            }
            ResetBestTimes();

        }
        public void ResetBestTimes()
        {
            for (int j = 1; j <= 2; j++)
            {
                long[][] theBestTimes = GetBestTimeArray(j);
                foreach (long[] thisStageBestTimes in theBestTimes)
                {
                    for (int i = 0; i < thisStageBestTimes.Length; i++)
                    {
                        thisStageBestTimes[i] = 0;
                    }
                }
                
            }
        }

        

    }
}
