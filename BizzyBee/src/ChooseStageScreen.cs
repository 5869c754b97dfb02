/*
 * Stage-select screen for one stage set. The flowers are loaded from that set's XML content and
 * the player flies a bee over them. Each frame the bee's collision shape is tested against every
 * petal, and a touched flower is marked selected, its petals are recolored and its voice plays
 * once. Pressing A opens a StageScreen for the selected flower. The shoulder buttons switch to the
 * next or previous stage set, and B or Back returns to the menu. Draw shows the flower's
 * description and best times, or a header, plus the set-switch arrows. Initialize must run before
 * LoadContent, because the bee it creates is loaded there.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameStateManagement;
using System.Xml.Serialization;
using XmlContentFlower;


#endregion

namespace BizzyBee
{
    public class ChooseStageScreen : BackgroundScreen
    {
        #region Fields
        private Vector2 _startPos;
        AppDataSingle _myAppDataSingle;
        BackgroundMusicHelper _backgroundMusic;
        Bee _beePlayer;
        Vector2 _playerChoosenFlowerPostion;
        List<XmlContentFlower.FlowerXml> _flowerXmlList = new List<XmlContentFlower.FlowerXml>();
        List<ChooseStageFlower> _flowerList;
        BizzyBee _theGame;
        /// <summary>
        /// Stage set number passed to the constructor; it picks which flower XML is loaded.
        /// </summary>
        int _stageSet;
        SpriteFont _helpMsgFont;
        SpriteFont _screenFont;
        SpriteFont _bestTimeFont;
        Texture2D _btnA;

        Texture2D _triggerArrowRight;
        Texture2D _triggerArrowLeft;

        Vector2 _stageDescMsgPos = new Vector2(400, 100);

        /// <summary>
        /// Id of the flower whose voice last played, or Guid.Empty when none. This makes a voice
        /// play once on entering a flower rather than every frame.
        /// </summary>
        Guid _soundPlayFlower = Guid.Empty;

        #endregion

        #region Initialization
        public ChooseStageScreen(BizzyBee game, int StageSet)
        {
            _theGame = game;
            _stageSet = StageSet;
        }


        public override void Initialize()
        {
            _myAppDataSingle = AppDataSingle.GetSingle();
            // The bee is created here, and LoadContent calls its LoadContent, so Initialize has to
            // come first.
            _beePlayer = new Bee(_myAppDataSingle.TheGame.MainPlayer.Controller, BoostGaugeVisibility.Hide);
            _beePlayer.MakingStageSelection = true;
            _beePlayer.LastPosition = _beePlayer.Position;

            _playerChoosenFlowerPostion = new Vector2(0, 0);
            _backgroundMusic = new BackgroundMusicHelper(BackgroundMusicToPlay.ChooseStage);
            _backgroundMusic.StartMusic();

            base.Initialize();
        }

        public override void LoadContent()
        {
            _bestTimeFont = ScreenManager.Game.Content.Load<SpriteFont>("Fonts/Game12");
            _helpMsgFont = ScreenManager.Game.Content.Load<SpriteFont>("Fonts/Game14");
            _screenFont = ScreenManager.Game.Content.Load<SpriteFont>("Fonts/Game18");
            _beePlayer.LoadContent(_theGame.Content);
            _btnA = _theGame.Content.Load<Texture2D>("Controller/xboxControllerButtonA");

            _triggerArrowRight = _theGame.Content.Load<Texture2D>("Textures/ArrowRight");
            _triggerArrowLeft = _theGame.Content.Load<Texture2D>("Textures/ArrowLeft");

            LoadFlowerContent(_stageSet);

            _myAppDataSingle.GameAudioManager.LoadChooseStageFlowerVoices();
            // Centre of the title-safe area horizontally, three quarters of its height down.
            // Example: X 64, width 1152 and height 648 give (640, 486).
            _startPos = new Vector2((_myAppDataSingle.TheGame.GetTitleSafeArea().X + (_myAppDataSingle.TheGame.GetTitleSafeArea().Width / 2)), (_myAppDataSingle.TheGame.GetTitleSafeArea().Height * 0.75f));
            LoadContent("Textures/Background/ChooseStage_Background");

            // Clouds are turned off for this screen; the credits screen turns them on.
            SetCloudDrawState(false);
        }


        private void LoadFlowerContent(int StageSet)
        {
            string XMLFileName = XMLHelper.GetStageSetFlowerContentXMLFileName(StageSet);
            _flowerXmlList = _theGame.Content.Load<List<XmlContentFlower.FlowerXml>>(XMLFileName);
            _flowerList = new List<ChooseStageFlower>();
            
            ChooseStageFlower myFlower;
            // Rows are numbered from 1 in XML order.
            int flowerRow = 1;
            foreach (FlowerXml f in _flowerXmlList)
            {               
                myFlower = new ChooseStageFlower(f, flowerRow, StageSet);
                flowerRow++;
                myFlower.FlowerStigma.StigmaColor = myFlower.FlowerStigma.StigmaInitailColor;
                _flowerList.Add(myFlower);
                // StageNumber is the list count after the add, so it matches the row: the third
                // flower gets 3. HandleInput and DrawBestTimes map it through
                // GetActualStageNumber.
                _flowerList[_flowerList.Count - 1].StageNumber = _flowerList.Count;
            }
        }
        #endregion

        #region Update and Draw
        /// <summary>
        /// Updates the bee and the flowers while the screen is not covered
        /// and the guide is not shown, and pauses or resumes the music.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Bee movement, flower updates and collision checks freeze while another screen covers
            // this one or the guide is showing.
            if (!coveredByOtherScreen && !Guide.IsVisible)
            {
                _beePlayer.Update(gameTime);
                foreach (ChooseStageFlower f in _flowerList)
                {
                    f.Update(gameTime);
                } 
                // LastPosition is copied after the bee moves and before collisions are handled.
                _beePlayer.LastPosition = _beePlayer.Position;
                HandleCollisions(gameTime);
               
            }

            // Music follows cover and focus only, apart from the guide check above.
            if (coveredByOtherScreen || otherScreenHasFocus)
            {
                _backgroundMusic.PauseMusic();
            }
            else
            {
                _backgroundMusic.ResumeMusic();
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        private void HandleCollisions(GameTime gameTime)
        {
            #region FIX COLLISION DETECTION CALL
            #region SET CENTER OF COLLISION RECT

            // We have to adjust this for the Stage Scree because the
            // collision was not being calculated correctly
            Vector2 offsetPosition = _beePlayer.Position;
            // Both the bounding rectangle and the pixel test below use this shifted position.
            offsetPosition.Y -= 5;
            offsetPosition.X -= 5;

            #endregion

            // Scale first and then translate, so a texture pixel is scaled about the sprite's
            // top-left and then moved to the shifted position.
            Matrix playerTransform = Matrix.CreateScale(_beePlayer.Scale) * Matrix.CreateTranslation(new Vector3(offsetPosition, 0)); 

            // The local rectangle is one eighth of the texture in each direction before the
            // transform. Example: a 512x256 texture gives 64x32, which is then scaled and moved
            // into screen space.
            Rectangle playerRectangle = CollisionHelper.CalculateBoundingRectangle(
                new Rectangle(0, 0, _beePlayer.SpriteTexture.Width / 8, _beePlayer.SpriteTexture.Height / 8),
                playerTransform);

            // The computed rectangle is stored on the bee as LastCollision.
            _beePlayer.LastCollision = playerRectangle;
            #endregion

          
            // Tracks whether the flower just tested was touched; it also chooses that flower's
            // petal colors further down.
            Boolean detected = false;
            foreach (ChooseStageFlower f in _flowerList)
            {
                // A touched flower becomes selected. Its voice plays only if it is not the flower
                // voiced last, so hovering does not replay it every frame.
                if (!detected && HasPlayerTouchedAPetal(gameTime, f, playerTransform, playerRectangle, true))
                {
                    f.StageSelected = true;
                    detected = true;
                    if (_soundPlayFlower != f.Id)
                    {
                        _myAppDataSingle.GameAudioManager.PlayFlowerVoice();
                        _soundPlayFlower = f.Id;
                    }
                }
                else
                {
                    // Leaving the voiced flower clears the remembered id, so coming back plays the
                    // voice again.
                    if (_soundPlayFlower == f.Id)
                    {
                        _soundPlayFlower = Guid.Empty;
                    }
                    f.StageSelected = false;
                    // Resetting the flag here means the flower after an untouched one is always
                    // tested again.
                    detected = false;
                }
                //Cycle through the petals, and change the petal color if hit
                foreach (Petal p in f.PetalList)
                {
                    // Every petal of this flower takes the first petal's hit color or its normal
                    // color, depending on the flag left by the branch above.
                    if (detected)
                    {
                        p.DrawColor = f.PetalList[0].HitColor;
                    }
                    else
                    {
                        p.DrawColor = f.PetalList[0].PetalColor;
                    }
                }
            }
            
        }

        private bool HasPlayerTouchedAPetal(GameTime gameTime, ChooseStageFlower theFlower, Matrix playerTransform, Rectangle playerRectangle, bool takeAction)
        {
            bool hasHit = false;

            // The loop does not stop at the first hit; the result is true if any petal passes.
            foreach (Petal p in theFlower.PetalList)
            {
                // Petals already marked PetalHit are skipped.
                if (!p.PetalHit == true)
                {
                    // The cheap rectangle overlap is checked first; the per-pixel test, which uses
                    // the full texture sizes and both transforms, runs only when the rectangles
                    // meet.
                    if (playerRectangle.Intersects(p.PetalRectangle) && CollisionHelper.IntersectPixels(playerTransform, _beePlayer.SpriteTexture.Width, _beePlayer.SpriteTexture.Height, _beePlayer.SpriteColorData, p.PetalTransform, p.PetalTexture.Width, p.PetalTexture.Height, p.PetalColorData))
                    {
                        hasHit = true;
                    }
                }
            }

            return hasHit;
        }

        #endregion

        #region Handle Input
        /// <summary>
        /// Responds to user input, choosing a stage or leaving the screen.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // We respond to Back or B, which both back out to the menu.
            if (input.IsNewButtonPress(Buttons.Back, _myAppDataSingle.TheGame.MainPlayer.Controller)
                || input.IsNewButtonPress(Buttons.B, _myAppDataSingle.TheGame.MainPlayer.Controller))
            {
               ExitToMenu();
               // Returning here skips base.HandleInput.
               return;
            }
            // Check if A button was pressed
            else if (input.IsNewButtonPress(Buttons.A, _myAppDataSingle.TheGame.MainPlayer.Controller))
            {
                // The first selected flower in list order, or null if none is selected.
                ChooseStageFlower flower = FindSelectStage(this._flowerList);

                if (flower != null)
                {
                    // The stage screen is added on top without exiting this one, so this screen
                    // becomes covered and its Update pauses the music.
                    _myAppDataSingle.TheGame.screenManager.AddScreen(new StageScreen(_myAppDataSingle.TheGame, _theGame.GetActualStageNumber(_myAppDataSingle.ActiveStage, flower.StageNumber), flower.FlowerDesc));
                }
                return;
            }
            else
            {
                // Shoulder buttons go to the next or previous flower set
                if (!Guide.IsTrialMode)
                {
                   if (input.IsNewButtonPress(Buttons.RightShoulder, _myAppDataSingle.TheGame.MainPlayer.Controller))
                   {
                       // StageMapList is indexed by ActiveStage - 1, so ActiveStage counts from 1.
                       if (_myAppDataSingle.StageMapList[(_myAppDataSingle.ActiveStage - 1)].IsThereANextStage())
                       {
                           _myAppDataSingle.GameAudioManager.PlayBeeBuzzNextItem();
                           _myAppDataSingle.ActiveStage++;
                           // The ExitScreen override stops this screen's music before the next
                           // set's screen opens.
                           ExitScreen();
                           _theGame.GoToStageSetScreen(_myAppDataSingle.ActiveStage);
                       }
                   }
                   // This is not an else-if, so both shoulder presses could be acted on in the
                   // same call.
                   if (input.IsNewButtonPress(Buttons.LeftShoulder, _myAppDataSingle.TheGame.MainPlayer.Controller))
                   {
                       if (_myAppDataSingle.StageMapList[(_myAppDataSingle.ActiveStage - 1)].IsThereAPrevStage())
                       {
                           _myAppDataSingle.GameAudioManager.PlayBeeBuzzNextItem();
                           _myAppDataSingle.ActiveStage--;
                           ExitScreen();
                           _theGame.GoToStageSetScreen(_myAppDataSingle.ActiveStage);
                       }
                   }
                }
            }
            // Reached only when neither Back, B nor A was pressed.
            base.HandleInput(input);
        }

        public override void ExitScreen()
        {
            // Music is stopped before the base exit runs.
            _backgroundMusic.StopMusic();
            base.ExitScreen();
        }
        #endregion

        public override void Draw(GameTime gameTime)
        {
            bool foundStageSelected = false;
            Rectangle titleSafeArea = _myAppDataSingle.TheGame.GetTitleSafeArea();
            SpriteBatch batch = ScreenManager.SpriteBatch;

            // The background is drawn first, so flowers and text sit over it.
            base.Draw(gameTime);

            batch.Begin();
            
            foreach (ChooseStageFlower f in _flowerList)
            {
                f.Draw(gameTime);
                
                if (f.StageSelected)
                {    
                    // Draw Flower description
                    Vector2 titlePosition = new Vector2(0, 0);
                    // Centres the text in the title-safe area. Example: X 64, width 1152 and text
                    // width 300 give 64 + 576 - 150 = 490.
                    titlePosition.X = titleSafeArea.X + (titleSafeArea.Width / 2) - (_screenFont.MeasureString(f.FlowerDesc).X / 2);
                    titlePosition.Y = titleSafeArea.Y + 20;
                    TextHelper.DrawStringText(batch, _screenFont, f.FlowerDesc, titlePosition, _myAppDataSingle.GameTextColor);

                    // Draw Controller A Button in bottom center
                    TextHelper.DrawButtonAtBottomCenter("Select", _myAppDataSingle.ActionButtonTextColor,
                            ScreenManager.ActionButtonFont, _btnA, titleSafeArea, batch, false);
                    
                    // Draw best time for given stage
                    DrawBestTimes(batch, f.StageNumber, _bestTimeFont);
                    foundStageSelected = true;
                }
            }
            
            // Draw Header message as to what the nubmer of buzzards is
            if (!foundStageSelected)
            {
                // Shown only when no flower is selected.
                string headerMsg = TextHelper.GetPlayerCountText(_myAppDataSingle.BeePlayerCount) + "  Choose a location to visit";
                if (Guide.IsTrialMode)
                {
                    headerMsg += ", purchased game includes 12 more levels";
                }
                Vector2 titlePosition = new Vector2(0, 0);
                titlePosition.X = titleSafeArea.X + (titleSafeArea.Width / 2) - (_screenFont.MeasureString(headerMsg).X / 2);
                titlePosition.Y = titleSafeArea.Y + 20;
                TextHelper.DrawStringText(batch, _screenFont, headerMsg, titlePosition, _myAppDataSingle.GameTextColor);
            }

            // Draw Back and Forth Arrow for Stage Choose Screen
            DrawTriggerArrows(batch);
            
            batch.End();

            // The bee is drawn after this batch has ended, outside its Begin/End pair.
            _beePlayer.Draw(ScreenManager.SpriteBatch, gameTime);
        }

        private void DrawTriggerArrows(SpriteBatch theBatch)
        {
            if (Guide.IsTrialMode)
            {
                return;
            }
            Rectangle titleSafeArea = _myAppDataSingle.TheGame.GetTitleSafeArea();
            // Both arrows are drawn at half their texture size, 60 pixels above the bottom of the
            // title-safe area.
            float scale = 0.5f;          
            int arrowOffsetY = 60;

            // The origin is the texture centre, so the computed locations are the arrow centres.
            Vector2 arrowOrigin = new Vector2(_triggerArrowRight.Width / 2, _triggerArrowRight.Height / 2);

            if (_myAppDataSingle.StageMapList[(_myAppDataSingle.ActiveStage - 1)].IsThereAPrevStage())
            {
                // Arrows sit 60 pixels above the bottom of the title-safe area; the left one uses
                // the right arrow's origin, which only matches if both textures share a size.
                Vector2 arrowLoc = new Vector2(titleSafeArea.X + (_triggerArrowLeft.Width / 2) - 20, titleSafeArea.Bottom - arrowOffsetY);
                theBatch.Draw(_triggerArrowLeft, arrowLoc, null, Color.White, 0, arrowOrigin, scale, SpriteEffects.None, 0);
            }
            if (_myAppDataSingle.StageMapList[(_myAppDataSingle.ActiveStage - 1)].IsThereANextStage())
            {
                // Mirrors the left arrow from the right edge. Example: safe area X 64, width 1152
                // and arrow width 100 give 1216 - 50 + 20 = 1186.
                Vector2 arrowLoc = new Vector2((titleSafeArea.X + titleSafeArea.Width) - (_triggerArrowRight.Width / 2) + 20, titleSafeArea.Bottom - arrowOffsetY);
                theBatch.Draw(_triggerArrowRight, arrowLoc, null, Color.White, 0, arrowOrigin, scale, SpriteEffects.None, 0);
            }
        }

        private void DrawBestTimes(SpriteBatch theBatch, int theStage, SpriteFont theFont)
        {
            // The widest expected time string sets the column's position and line height.
            Vector2 MsgLength = theFont.MeasureString("99:99:99"); // Largest Size Message
            Vector2 MsgPosition;
            Rectangle titleSafeArea = _myAppDataSingle.TheGame.GetTitleSafeArea();
            // Length() is the diagonal of the measured width and height, so the column starts a
            // little further left than the text width. Example: 120x20 gives about 121.7.
            MsgPosition = new Vector2(titleSafeArea.X + titleSafeArea.Width - MsgLength.Length(), titleSafeArea.Y + 20);

            // Line step is one and a quarter times the text height, for example 20 becomes 25. It
            // is changed after the position is set, so the position uses the plain size.
            MsgLength.Y = MsgLength.Y + (MsgLength.Y / 4);
            string msg;
            int actualStageNumber = _theGame.GetActualStageNumber(_myAppDataSingle.ActiveStage, theStage);
            // Best-time tables are chosen by the current player count.
            long[][] theTimes = _myAppDataSingle.GameBestTimes.GetBestTimeArray(_myAppDataSingle.BeePlayerCount);
            
            // GetUpperBound is inclusive, so one line is drawn for each stored time of this stage.
            for (int loop = 0; loop <= theTimes[actualStageNumber].GetUpperBound(0); loop++)
            {
                msg = _myAppDataSingle.GameStageTimeManager.GetBestTimeString(actualStageNumber, loop);
                TextHelper.DrawStringText(
                    theBatch,
                    theFont,
                    msg,
                    MsgPosition,
                    _myAppDataSingle.GameTextColor);
                MsgPosition.Y = MsgPosition.Y + MsgLength.Y;
            }
        }

        private ChooseStageFlower FindSelectStage(List<ChooseStageFlower> flowerList)
        {
            // List.Find returns the first match, or null when no flower is selected.
            return flowerList.Find(IsStageSelected);
        }

        private static bool IsStageSelected(ChooseStageFlower theFlower)
        {
            return (theFlower.StageSelected == true);
        }
        private void ExitToMenu()
        {
            // Stops the music through the ExitScreen override, then asks the game to show the
            // menu.
            ExitScreen();
            _theGame.ReturnToMenuScreen();
        }
    }
}
