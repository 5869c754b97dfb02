/*
 * Times a stage as a game component. Start() asks for a run, and the next Update records the start
 * time and switches to Running. Final() asks for a stop, and the next Update freezes the final
 * time. Elapsed time is total game time minus time spent paused or with the Guide shown, minus the
 * start. GetTime picks the value to report from the current state, and GetTimeString formats it.
 * Best times come from the shared app data, keyed by player count. Initialize must run before
 * GetBestTimeString, because the app data is fetched there.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace BizzyBee
{
    public class StageTimeManager: GameComponent
    {
        private BizzyBee _game;
        private AppDataSingle _myAppDataSingle;

        public enum TimeState { Start, Running, Stop, Done};
        /// <summary>
        /// Stop doubles as the idle state. Restart returns here with every span zeroed.
        /// </summary>
        private TimeState _timeState = TimeState.Stop;

        private TimeSpan _stageFinalTime, _lastTimeUpdate, _stageStartTime, _stageElapsedTime, _pauseElapsedTime;

        // The initialize method is used to perform initialization that requires access to other game services.
        public override void Initialize()
        {
            // Store this here, as using Game.Instance during the constructor has unpredictable results.
            _myAppDataSingle = AppDataSingle.GetSingle();
        }
        public void Restart()
        {
            SetTimeSpanToZero();
            _timeState = TimeState.Stop;
        }
        public void Start()
        {
            _timeState = TimeState.Start;
        }
        public void Final()
        {
            _timeState = TimeState.Done;
        }
        public TimeSpan GetTime()
        {
            switch (_timeState)
            {
                case TimeState.Stop:
                    // After Restart this is zero. Otherwise it is the last elapsed value Running
                    // computed.
                    return _stageElapsedTime;
                case TimeState.Start:
                    // Until Update moves Start to Running, the clock reads zero.
                    return TimeSpan.Zero;
                case TimeState.Running:
                    return _stageElapsedTime;
                case TimeState.Done:
                    // Stays zero until the first Update after Final().
                    return _stageFinalTime;
                default:
                    return TimeSpan.Zero;
            }
        }
        //——————————————————————————————————————————————————————————————
        public String GetBestTimeString(int StageNumberIndex)
        {
            // Rank 0 is the best time.
            return GetBestTimeString(StageNumberIndex, 0); // whichTimeRank zero is the best time from above method.
        }
        public String GetBestTimeString(int StageNumberIndex, int whichTimeRank)
        {
            String bestTimeString;
            Int64[][] bestTimeArray;

            // Yields one row per stage, each holding tick counts in rank order.
            bestTimeArray = _myAppDataSingle.GameBestTimes.GetBestTimeArray(_myAppDataSingle.BeePlayerCount);

            // The rank is clamped to 0..last index of that stage's row, so rank 7 on a 5-entry row
            // reads entry 4. StageNumberIndex is not clamped and must index an existing row.
            whichTimeRank = (int)MathHelper.Clamp(whichTimeRank, 0.0f, bestTimeArray[StageNumberIndex].GetUpperBound(0));

            String theString = bestTimeArray[StageNumberIndex][whichTimeRank].ToString();

            // A stored 0 means no time recorded and shows dashes.
            if ((String.IsNullOrEmpty(theString) == false) && (Int64.Parse(theString) != 0))
            {
                TimeSpan newTime = new TimeSpan(Convert.ToInt64(theString));
                // Shows the Minutes and Seconds components and tenths of a second padded to two
                // digits. Example: 83.456 s gives "01:23.04".
                bestTimeString = String.Format("{0:D2}:{1:D2}.{2:D2}", newTime.Minutes, newTime.Seconds, (newTime.Milliseconds / 100));
            }
            else
            {
                bestTimeString = "--:--.--";
            }

            return bestTimeString;
        }
        public String GetTimeString()
        {
            TimeSpan theTime = this.GetTime();
            // Same layout as the best-time string, applied to whatever GetTime reports for the
            // current state.
            return String.Format("{0:D2}:{1:D2}.{2:D2}", theTime.Minutes, theTime.Seconds, (theTime.Milliseconds / 100));
        }
        //——————————————————————————————————————————————————————————————
        /// <summary>
        /// Constructs a new StageTimeManager.
        /// </summary>
        public StageTimeManager(BizzyBee game)
            : base(game)
        {
            _game = game;
            _timeState = TimeState.Stop;
            // Starts stopped with every span at zero, matching what Restart produces.
            SetTimeSpanToZero();
        }

        private void SetTimeSpanToZero()
        {
            _stageFinalTime = TimeSpan.Zero;
            _lastTimeUpdate = TimeSpan.Zero;
            _stageStartTime = TimeSpan.Zero;
            _stageElapsedTime = TimeSpan.Zero;
            _pauseElapsedTime = TimeSpan.Zero;           
        }
        //——————————————————————————————————————————————————————————————
        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            switch (_timeState)
            {
                case TimeState.Start:
                    {
                        // A second Start() without Restart keeps the first recorded start time.
                        if (_stageStartTime == TimeSpan.Zero)
                        {
                            _stageStartTime = gameTime.TotalGameTime;
                        }
                        _timeState = TimeState.Running;
                        break;
                    }
                case TimeState.Running:
                    {                     
                        // While paused, elapsed time is not refreshed and paused time grows by
                        // each frame's duration.
                        if ((_game.IsPaused == true || Guide.IsVisible))
                        {
                            _pauseElapsedTime = _pauseElapsedTime + gameTime.ElapsedGameTime;
                        }
                        else
                        {
                            // Example: started at 10 s, paused for 4 s, now 30 s gives 30 - 4 - 10
                            // = 16 s.
                            _stageElapsedTime = gameTime.TotalGameTime - _pauseElapsedTime - _stageStartTime;
                        }
                        break;
                    }

                case TimeState.Done:
                    {
                        // Computed once. Later Updates leave the final time unchanged until
                        // Restart zeroes it.
                        if (_stageFinalTime == TimeSpan.Zero)
                        {
                            _stageElapsedTime = gameTime.TotalGameTime - _pauseElapsedTime - _stageStartTime;
                            _stageFinalTime = _stageElapsedTime;
                        }
                        break;
                    }
            }
        base.Update(gameTime);
        }
    }
}
