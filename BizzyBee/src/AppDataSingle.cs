/*
 * Keeps one shared instance of the game's services, stage set maps, players, best times, random
 * source and text colours. The instance is built on the first GetSingle call, and every later call
 * returns that same object. The constructor fills the stage maps, best times, an empty bee list,
 * the Random and the fixed colours. The service references (game, screen, audio, dialog and time
 * managers, sprite batch and content) start null, and callers must set them before any code reads
 * them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace BizzyBee
{
    /// <summary>
    /// The one shared store of the game's parts and state, reached by every screen.
    /// </summary>
    public class AppDataSingle
    {
        const int StageSetCount = 3;

        /// <summary>
        /// Stays null until the first GetSingle call builds the instance.
        /// </summary>
        static AppDataSingle _single;

        public static AppDataSingle GetSingle()
        {
            if (_single == null)
                _single = new AppDataSingle();
            return _single;
        }

        /// <summary>
        /// The constructor is private, so GetSingle is the only way to get an instance.
        /// </summary>
        AppDataSingle()
        {
            ActiveStage = 1;
            GameBestTimes = new BestTimes();
            BeePlayerList = new List<Bee>();
            RandomNumber = new Random();

            // One map per stage set; the first has no previous set and the last no next one.
            StageMapList = new List<ChooseStageScreenMap>();
            // Each set links to its neighbours' flower files: set 1 gets only a next link, to set
            // 2's file; set 2 links back to 1 and on to 3; set 3 gets only a previous link, to set
            // 2's file.
            for (int set = 1; set <= StageSetCount; set++)
            {
                ChooseStageScreenMap map = new ChooseStageScreenMap();
                map.ThisStageFileName = XMLHelper.GetStageSetFlowerContentXMLFileName(set);
                if (set > 1)
                    map.PrevStageSetFileName = XMLHelper.GetStageSetFlowerContentXMLFileName(set - 1);
                if (set < StageSetCount)
                    map.NextStageSetFileName = XMLHelper.GetStageSetFlowerContentXMLFileName(set + 1);
                StageMapList.Add(map);
            }

            GameTextColor = Color.Black;
            ActionButtonTextColor = Color.DarkBlue;
            ListSelectedTextColor = Color.DarkOrange;
            ListUnselectedTextColor = Color.Black;
        }

        public BizzyBee TheGame { get; set; }
        public ScreenManager GameScreenManager { get; set; }
        public AudioManager GameAudioManager { get; set; }
        public SpriteBatch GameSpriteBatch { get; set; }
        public ContentManager GameContentManager { get; set; }
        public DialogManager GameDialogManager { get; set; }
        public StageTimeManager GameStageTimeManager { get; set; }

        /// <summary>
        /// The stage set being chosen from, 1 to 3.
        /// </summary>
        public int ActiveStage { get; set; }
        public List<ChooseStageScreenMap> StageMapList { get; private set; }
        public BestTimes GameBestTimes { get; set; }
        /// <summary>
        /// This class sets BeePlayerCount separately and never syncs it with BeePlayerList.Count.
        /// </summary>
        public int BeePlayerCount { get; set; }
        public List<Bee> BeePlayerList { get; set; }
        /// <summary>
        /// One Random is created here and shared by every caller, so callers draw from a single
        /// sequence.
        /// </summary>
        public Random RandomNumber { get; private set; }

        public Vector2 CloudPosition { get; private set; }

        public void SetCloudPosition(float x, float y)
        {
            CloudPosition = new Vector2(x, y);
        }

        public Color GameTextColor { get; private set; }
        public Color ActionButtonTextColor { get; private set; }
        public Color ListSelectedTextColor { get; private set; }
        public Color ListUnselectedTextColor { get; private set; }
        public bool PlayInitialPressStart { get; set; }
    }
}
