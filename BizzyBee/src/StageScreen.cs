/*
 * Runs one stage of the game: the constructor creates the main player's bee and shares the bee
 * list through AppDataSingle, and LoadContent loads fonts, button icons, the stage's flowers from
 * XML content, the background and the music. Each Update opens the pause menu on the main player's
 * Start, keeps music and game pause in step with screen focus, updates bees and flowers, and runs
 * collision checks only for bees that moved since the last frame. When every flower is in Harvest,
 * the time is recorded once and the stage is marked complete. HandleInput then takes A to leave or
 * Y to replay, and lets a second pad join with Start while only one bee is playing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace BizzyBee
{
    /// <summary>
    /// Gameplay screen drawn over the shared background; flower state changes are driven from
    /// HandleCollisions and the stage result from Update.
    /// </summary>
    public class StageScreen : BackgroundScreen
    {
        /// <summary>
        /// Values match the selection index passed to MenuOptionSelected by the pause menu's
        /// events, which casts them back to int to compare.
        /// </summary>
        enum StageMenuItems
        {
            Resume = 0,
            Restart = 1,
            StageSelection = 2
        }

        /// <summary>
        /// ResetFlower switches on this to choose the stigma colour and sound; it has a single
        /// reason.
        /// </summary>
        enum FlowerResetReason
        {
            PlayerHitStigma = 0
        }

        private const int PauseMotionTrigger = 20;     //Number of pixels demanded to trigger to pause motion 

        /// <summary>
        /// This same list instance is stored in AppDataSingle.BeePlayerList, so a bee added here
        /// during a join is also seen by the Update and Draw loops that go through the shared list.
        /// </summary>
        private List<Bee> _beePlayerList;
        /// <summary>
        /// Replaced by the list loaded from the stage's flower XML in LoadFlowerContent.
        /// </summary>
        private List<XmlContentFlower.FlowerXml> _flowerXmlList = new List<XmlContentFlower.FlowerXml>();
        /// <summary>
        /// Stays null until LoadContent runs; RestartStage, KillGraphics, Update, HandleCollisions
        /// and Draw all go through it.
        /// </summary>
        private List<Flower> _flowerList;

        private AppDataSingle _myAppDataSingle;

  

        /// <summary>
        /// Made in LoadContent and disposed in ExitScreen; used only for the text overlays and
        /// prompts, while bees draw with the ScreenManager batch.
        /// </summary>
        private SpriteBatch _spriteBatch = null;
        private SpriteFont _screenFont = null;
        private SpriteFont _bannerFont = null;

        /// <summary>
        /// Icons drawn beside the Continue and Replay prompts once the stage is complete.
        /// </summary>
        private Texture2D _btnA;
        private Texture2D _btnY;

        /// <summary>
        /// Set once in Update when every flower reaches Harvest and cleared by RestartStage; it
        /// stops the result being recorded twice, blocks the pause menu, and enables the A and Y
        /// actions and the completion prompts.
        /// </summary>
        private bool _stageComplete = false;

        private BizzyBee _theGame;
        private GatherPollenScreenMenu _menu;
        /// <summary>
        /// Holds whatever BeginPause or EndPause returned; Update opens the pause menu only while
        /// this is false.
        /// </summary>
        private bool _bPaused = false;

        int _stageNumber;
        string _stageName;

        /// <summary>
        /// Created and started in LoadContent, then paused and resumed from Update as the screen
        /// loses or regains focus.
        /// </summary>
        private BackgroundMusicHelper _backgroundMusic;

        /// <summary>
        /// Only the main player's bee exists at first; a second bee is added later by a Start press
        /// in HandleInput.
        /// </summary>
        public StageScreen(BizzyBee theGame, int StageNumber, string StageName)
        {
            _myAppDataSingle = AppDataSingle.GetSingle();

            _theGame = theGame;
            _stageNumber = StageNumber;
            _stageName = StageName;

            _menu = new GatherPollenScreenMenu();
            _menu.MenuOptionSelectedEvent += new MenuEventHandler(MenuOptionSelected);
            _menu.MenuCanceledEvent += new MenuEventHandler(MenuCancelled);

            _beePlayerList = new List<Bee>();

            Bee b = new Bee(_myAppDataSingle.TheGame.MainPlayer.Controller, BoostGaugeVisibility.Show);
            // Matching LastPosition to Position means Update sees no movement until the bee really
            // moves, so neither the timer nor collision checks begin early.
            b.LastPosition = b.Position;
            _beePlayerList.Add(b);
            _beePlayerList[0].PlayerGamePadIndex = _myAppDataSingle.TheGame.MainPlayer.Controller; 


            // Publishing the list lets the rest of the game read the same bees this screen updates
            // and draws.
            _myAppDataSingle.BeePlayerList = _beePlayerList;

        }

        public void MenuCancelled(int selection)
        {

        }

        /// <summary>
        /// Resume needs no work here, because Update ends the game pause once the menu no longer
        /// covers or has focus over this screen.
        /// </summary>
        public void MenuOptionSelected(int selection)
        {

            switch (selection)
            {
                case (int)StageMenuItems.Resume:
                    break;
                case (int)StageMenuItems.Restart:
                    RestartStage();
                    break;
                case (int)StageMenuItems.StageSelection:
                    // The stage timer is finalised before leaving so it is not left running after
                    // the screen exits.
                    _myAppDataSingle.GameStageTimeManager.Final();
                    ReturnChooseStageScreen();
                    break;

            }
        }

        /// <summary>
        /// Leaving only exits this screen; it does not call ReturnToMenuScreen on the game.
        /// </summary>
        private void ReturnChooseStageScreen()
        {
            ExitScreen();
        }

        /// <summary>
        /// Puts every bee back at its start spot with its trail cleared, reactivates the boost
        /// gauge that Update turned off at completion, and clears MovedFirstTime so the timer
        /// restarts on the next move.
        /// </summary>
        private void RestartStage()
        {
            foreach (Bee b in _beePlayerList)
            {
                b.Reset();

                // LastPosition is set to the start spot too, so placing the bee there is not
                // counted as movement in Update.
                b.LastPosition = b.SetAvatarToStartPosition(_myAppDataSingle.TheGame.GetTitleSafeArea(), b.PlayerGamePadIndex);
                b.BeeLine.KillAll();

                b.SetBoostGaugeState(Bee.BoostGaugeState.Active);
                b.MovedFirstTime = false;
            }
            _myAppDataSingle.GameStageTimeManager.Restart();

            // Flowers go back to their ready state and _stageComplete is cleared, so the
            // completion check in Update can fire again.
            foreach (Flower flower in _flowerList)
            {
                flower.ResetFlowerReadyState();
            }

            _stageComplete = false;
        }

        private void ExitToMenu()
        {
            ExitScreen();
            _bPaused = false;
            _theGame.ReturnToMenuScreen();
        }

        /// <summary>
        /// The timer is restarted and cloud drawing is switched off before the base initialisation
        /// runs.
        /// </summary>
        public override void Initialize()
        {
            PresenceMode = (GamerPresenceMode)26;
            _myAppDataSingle.GameStageTimeManager.Restart();
            this.SetCloudDrawState(false); 
            base.Initialize();
        }

        /// <summary>
        /// Music is stopped before the base exit so it does not keep playing after the screen is
        /// gone, and the sprite batch LoadContent made is released. This assumes LoadContent has
        /// already created _backgroundMusic.
        /// </summary>
        public override void ExitScreen()
        {
            _backgroundMusic.StopMusic();
            base.ExitScreen();
            _spriteBatch.Dispose();
        }
        /// <summary>
        /// Bees listed at this point load their content here; a bee that joins later loads its own
        /// in HandleInput. The stage background file name is passed to the base LoadContent
        /// overload last, after the flowers and music are set up.
        /// </summary>
        public override void LoadContent()
        {
            _screenFont = _theGame.Content.Load<SpriteFont>(@"Fonts/Game14");
            _bannerFont = _theGame.Content.Load<SpriteFont>(@"Fonts/Game24");
            _spriteBatch = new SpriteBatch(_theGame.GraphicsDevice);

            foreach (Bee player in _myAppDataSingle.BeePlayerList)
            {
                player.LoadContent(_theGame.Content);
            }

            _btnA = _theGame.Content.Load<Texture2D>(@"Controller/xboxControllerButtonA");
            _btnY = _theGame.Content.Load<Texture2D>(@"Controller/xboxControllerButtonY");

            LoadFlowerContent(_stageNumber);

            string backgroundTextureFilename = GetStageBackgroundFileName(_stageNumber);
            _backgroundMusic = new BackgroundMusicHelper(BackgroundMusicToPlay.StageScreen);
            _backgroundMusic.StartMusic();

            LoadContent(backgroundTextureFilename);
           
        }

        /// <summary>
        /// Builds a fresh Flower for each entry in the stage's flower XML, in list order, replacing
        /// any earlier flower list.
        /// </summary>
        private void LoadFlowerContent(int Level)
        {
            Flower flower;

            string FlowerContentXmlFileName = XMLHelper.GetFlowerContentXMLFileName(Level);

            _flowerXmlList = _theGame.Content.Load<List<XmlContentFlower.FlowerXml>>(FlowerContentXmlFileName);

            _flowerList = new List<Flower>();

            foreach (XmlContentFlower.FlowerXml flowerXml in _flowerXmlList)
            {
                flower = new Flower(flowerXml);
                _flowerList.Add(flower);
            }

        }

        /// <summary>
        /// Called before leaving or replaying after completion, releasing each flower's graphics.
        /// </summary>
        public void KillGraphics()
        {
            foreach (Flower flower in _flowerList)
            {
                flower.KillGraphics();
            }
        }

        public override void HandleInput(InputState input)
        {
            GamePadState gpState;

        foreach(Bee bee in _myAppDataSingle.BeePlayerList)
            {
                // Each bee's own pad is read; a disconnected pad is ignored.
                gpState = GamePad.GetState(bee.PlayerGamePadIndex);

                if (gpState.IsConnected)
                {
                        // Button state is read as held, not as a new press, so this acts on every
                        // frame A is down while the stage is complete; best times are saved before
                        // leaving.
                        if (gpState.Buttons.A == ButtonState.Pressed)
                        {
                            if (_stageComplete)
                            {
                                BizzyBee.SaveBestTimes();
                                this.KillGraphics();
                                this.ReturnChooseStageScreen();
                            }
                        }
                        // RestartStage clears _stageComplete, so holding Y restarts the stage only
                        // once.
                        if (gpState.Buttons.Y == ButtonState.Pressed)
                        {
                            if (_stageComplete)
                            {
                                BizzyBee.SaveBestTimes();
                                this.KillGraphics();
                                this.RestartStage();
                            }
                        }
                }
            }

            //Lets check for start keys

            if ((_myAppDataSingle.BeePlayerCount>1)&&(_myAppDataSingle.BeePlayerList.Count < 2))
            {
                // Reached only when the game allows more than one player and just one bee is
                // present; pads One to Four are scanned, skipping the main player's pad, and the
                // first one holding Start joins.
                for (PlayerIndex player = PlayerIndex.One; player <= PlayerIndex.Four; player++)
                {

                    if (player != _myAppDataSingle.TheGame.MainPlayer.Controller)
                    {
                        if (GamePad.GetState(player).Buttons.Start == ButtonState.Pressed)
                        {
                            // The bee loads its own content because LoadContent has already run,
                            // and LastPosition matches Position so it does not count as moved.
                            Bee b = new Bee(player, BoostGaugeVisibility.Show);
                            b.LastPosition = b.Position;
                            b.LoadContent(_theGame.Content);
                            _beePlayerList.Add(b);
                            // Index 1 is the new bee only because the join is allowed while the
                            // list has fewer than two entries; one join a frame keeps it so.
                            _beePlayerList[1].PlayerGamePadIndex = player;
                            // Stopping after the first join keeps a second Start press on the same
                            // frame from adding a third bee.
                            break;
                        }
                    }
                }
            }

            base.HandleInput(input);                    
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            //If Start is pressed by the main player, show the pause menu
            GamePadState gpState;
            // Any bee's pad is checked, but only the main player's Start opens the menu, and not
            // while already paused or after the stage is complete.
            foreach (Bee bee in _myAppDataSingle.BeePlayerList)
            {
                gpState = GamePad.GetState(bee.PlayerGamePadIndex);

                if (gpState.Buttons.Start == ButtonState.Pressed)
                {
                    if ((!_bPaused) && (!_stageComplete))
                    {
                        if (bee.PlayerGamePadIndex == _myAppDataSingle.TheGame.MainPlayer.Controller)
                        {
                            ScreenManager.AddScreen(_menu);
                            _bPaused = _theGame.BeginPause();

                            // Returning skips the rest of this frame, including base.Update, once
                            // the menu has been pushed.
                            return;
                        }
                    }
                }
            }

            // Music and game pause both follow this flag, so the pause menu or any other covering
            // screen freezes the stage.
            bool otherScreenHasFocusOrCovering = coveredByOtherScreen || otherScreenHasFocus;

            if (otherScreenHasFocusOrCovering)
            {
                _backgroundMusic.PauseMusic();
            }
            else
                _backgroundMusic.ResumeMusic();

            
            // BeginPause is only called when the game is not already paused, and EndPause only
            // when it is, so each runs once per change of focus.
            if(otherScreenHasFocusOrCovering && !_theGame.IsPaused)
            {
                _bPaused = _theGame.BeginPause();
            }

            if(!otherScreenHasFocusOrCovering && _theGame.IsPaused)
            {
                _bPaused = _theGame.EndPause();
            }
            

            if (!_theGame.IsPaused)
            {
                foreach (Bee bee in _myAppDataSingle.BeePlayerList)
                {

                    bee.Update(gameTime);

                    // Collisions are checked only on frames where this bee's position changed; a
                    // bee holding still triggers no petal, stigma or reset checks.
                    if (bee.LastPosition != bee.Position)
                    {
                        //Only if the player moved do we check for interactions

                        bee.LastPosition = bee.Position;

                        // The stage timer starts on the first movement of any bee, not when the
                        // screen opens.
                        if (!bee.MovedFirstTime)
                        {
                            bee.MovedFirstTime = true;
                            _myAppDataSingle.GameStageTimeManager.Start();
                        }


                        HandleCollisions(gameTime, bee);

                    }

                }

                // Flowers advance every unpaused frame, whether or not any bee moved.
                foreach (Flower flower in _flowerList)
                {
                    flower.Update(gameTime);
                }

                if (AreAllFlowersInSameState(FlowerCurrentState.Harvest))
                {

                    //Record their finish time
                    if (!_stageComplete)
                    {
                        // IsBestTime is asked before RecordTime stores the new time, so the
                        // completion sound reflects whether this run beat the stored best.
                        bool bBestTime = _myAppDataSingle.GameBestTimes.IsBestTime(_myAppDataSingle.BeePlayerCount, _stageNumber, _myAppDataSingle.GameStageTimeManager.GetTime());

                        _myAppDataSingle.GameAudioManager.PlayStageComplete(bBestTime);
                        

                        // The timer is finalised and updated once more before its time is read
                        // again for recording.
                        _myAppDataSingle.GameStageTimeManager.Final();
                        _myAppDataSingle.GameStageTimeManager.Update(gameTime);
                        _myAppDataSingle.GameBestTimes.RecordTime(_myAppDataSingle.BeePlayerCount, _stageNumber, _myAppDataSingle.GameStageTimeManager.GetTime());

                        // Setting this makes the block run only once per completion until
                        // RestartStage clears it.
                        _stageComplete = true;

                        // Any running power-up is cut off and the boost gauge is turned off while
                        // the completion prompts are shown.
                        foreach (Bee bee in _myAppDataSingle.BeePlayerList)
                        {
                            bee.EffectTicksRemaining = 0;
                            bee.EffectActive = 0;
                            bee.SetBoostGaugeState(Bee.BoostGaugeState.Inactive);
                        }

                    }
                }

            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);  
        }


        /// <summary>
        /// Builds a small probe for the bee that moved and applies it to every flower according to
        /// the flower's state. Example: with Scale 2 at (100, 100), the probe origin moves to (95,
        /// 95) and the 4 by 4 box maps to (95, 95)–(103, 103).
        /// </summary>
        private void HandleCollisions(GameTime gameTime, Bee thePlayer)
        {
            //Calculate the player's position and move it to the center of the
            //sprite because the collision is all based off the center of the sprite
            Vector2 playerPosition = thePlayer.Position;

            // The offset is a fixed 5 pixels on each axis whatever the bee's scale.
            playerPosition.Y -= 5;
            playerPosition.X -= 5;

            Matrix playerTransform = Matrix.CreateScale(thePlayer.Scale) * Matrix.CreateTranslation(new Vector3(playerPosition, 0));
            Rectangle playerRectangle = CollisionHelper.CalculateBoundingRectangle(new Rectangle(0, 0, 4, 4), playerTransform);

            // The probe rectangle is kept on the bee as LastCollision.
            thePlayer.LastCollision = playerRectangle;


            //Handle Petal collisions and stigma collisions
            //Go through all the flowers we have on screen
            foreach (Flower flower in _flowerList)
            {
                //First figure out the flower state
                FlowerCurrentState state = flower.State.GetState();

                
                switch (state)
                {
                       
                    // The stigma is tested first; touching it resets the flower and skips the
                    // petal test, even if a petal was touched in the same frame.
                    case FlowerCurrentState.Ready:

                        //Check for striking the stigma first, for a reset
                        if (HasPlayerTouchedStigma(gameTime, flower, playerTransform, playerRectangle, true, thePlayer))
                        {
                            ResetFlower(flower, FlowerResetReason.PlayerHitStigma);
                        }
                        else
                        {
 
                            //Next check for striking a petal
                            if (HasPlayerTouchedAPetal(gameTime, flower, playerTransform, playerRectangle, true, thePlayer))
                            {
                                //We've hit a petal

                                //See if they completed the flower with this touch
                                if (flower.AreAllPetalsHit())
                                {
                                    // The flower-complete sound plays unless this was the last
                                    // flower. With 5 flowers and 4 already in Harvest, the count
                                    // equals 4, so no sound plays here and the stage-complete
                                    // sound from Update is used instead.
                                    flower.SetStateToComplete();
                                    if (GetFlowerStateCount(FlowerCurrentState.Harvest) != (_flowerList.Count)-1) //Adding one because we haven't quite set to complete it yet
                                    {
                                        _myAppDataSingle.GameAudioManager.PlayFlowerComplete();
                                    }
                                }

                                // Only a bee without an active effect can gain a power-up from the
                                // flower it touched.
                                if (thePlayer.EffectActive == 0)
                                {
                                    HandleFlowerPowerUp(flower, thePlayer);
                                }

                            }
                        }
                   
                        break;

                    case FlowerCurrentState.Complete:

                        //Nothing to do while we are in state complete, we wait for the hibernate phase

                        break;

                    // Every bee, not just the one that moved, is tested with a box of its sprite
                    // size divided by 8 and with takeAction false, so no petals are marked. The
                    // flower goes back to ready only once no bee touches its stigma or petals. For
                    // example, one bee resting on a petal keeps the flower in Inbetween.
                    case FlowerCurrentState.Inbetween:
                        //We model the reset phase here.
                        //First we need to check and see where the bees are, if no one is in the stigma
                        //we reset



                        int stigmaHit = 0;
                        foreach (Bee bee in _myAppDataSingle.BeePlayerList)
                        {
                            // Each bee's box is kept apart from the moving bee's probe, which the
                            // later flowers still use.
                            Vector2 beePosition = bee.Position;
                            beePosition.Y -= 5;
                            beePosition.X -= 5;

                            Matrix beeTransform = Matrix.CreateScale(bee.Scale) * Matrix.CreateTranslation(new Vector3(beePosition, 0));
                            // For a 64 by 64 texture, the box is 8 by 8 before the bee's scale is
                            // applied.
                            Rectangle beeRectangle = CollisionHelper.CalculateBoundingRectangle(new Rectangle(0, 0, bee.SpriteTexture.Width/8, bee.SpriteTexture.Height/8), beeTransform);

                            if (HasPlayerTouchedStigma(gameTime, flower, beeTransform, beeRectangle, false, bee) || //Checking for touching the stigma
                                       HasPlayerTouchedAPetal(gameTime, flower, beeTransform, beeRectangle, false, bee)) //Checking for touching a petal
                            {
                                stigmaHit++;
                                // One touching bee is enough to keep the flower waiting, so the
                                // remaining bees are not checked.
                                break;
                            }

                        }

                        if (stigmaHit == 0)
                        {
                            // The stigma colour set to black by ResetFlower is restored here when
                            // the flower becomes ready again.
                            flower.FlowerStigma.StigmaColor = flower.FlowerStigma.StigmaInitailColor;
                            _myAppDataSingle.GameAudioManager.PlayFlowerReset();
                            flower.ResetFlowerReadyState();
                        }

                        break;

                    case FlowerCurrentState.Harvest:

                        // Touching the stigma of a harvested flower resets it, unless every flower
                        // is already in Harvest and the stage is over.
                        if (HasPlayerTouchedStigma(gameTime, flower, playerTransform, playerRectangle, true, thePlayer)
                            && !AreAllFlowersInSameState(FlowerCurrentState.Harvest))
                        {
                            ResetFlower(flower, FlowerResetReason.PlayerHitStigma);
                        }

                        break;

                    case FlowerCurrentState.Startup:

                        //Do nothing we are just waiting to come alive.

                        break;

                }

            }
            
        }

        /// <summary>
        /// Effect lengths are passed to StartEffectCountDown as 5, or 3 for Invisible. Plain,
        /// ThickPetal and Pointy flowers grant nothing; a granted effect plays the power-up sound.
        /// </summary>
        private void HandleFlowerPowerUp(Flower theFlower, Bee thePlayer)
        {
            // The caller already checks this; flower types with no case here leave EffectActive at
            // zero.
            if (thePlayer.EffectActive == 0)
            {

                switch (theFlower.FlowerType)
                {
                    case (int)FlowerTypeName.Plain:
                        break;
                    case (int)FlowerTypeName.ThickPetal:
                        break;
                    case (int)FlowerTypeName.Pointy:
                        break;
                    case (int)FlowerTypeName.Shrink:
                        thePlayer.EffectActive = (int)BeePowerUps.Shrink;
                        thePlayer.StartEffectCountDown(5);
                        break;
                    case (int)FlowerTypeName.Enlarge:
                        thePlayer.EffectActive = (int)BeePowerUps.Enlarge;
                        thePlayer.StartEffectCountDown(5);
                        break;
                    case (int)FlowerTypeName.SlowDown:
                        thePlayer.EffectActive = (int)BeePowerUps.SlowDown;
                        thePlayer.StartEffectCountDown(5);
                        break;
                    case (int)FlowerTypeName.SpeedUp:
                        thePlayer.EffectActive = (int)BeePowerUps.SpeedUp;
                        thePlayer.StartEffectCountDown(5);
                        break;
                    case (int)FlowerTypeName.FillBoost:
                        thePlayer.EffectActive = (int)BeePowerUps.FillBoost;
                        thePlayer.StartEffectCountDown(5);
                        // FillBoost also refills the boost reserve at once.
                        thePlayer.BoostReserve = 100f;
                        break;
                    case (int)FlowerTypeName.Invisible:
                        thePlayer.EffectActive = (int)BeePowerUps.Invisible;
                        thePlayer.StartEffectCountDown(3);
                        thePlayer.SpriteInvisible = true;
                        break;  
                }

                // The power-up sound plays only if one of the cases above set an effect.
                if (thePlayer.EffectActive != 0)
                {
                    _myAppDataSingle.GameAudioManager.PlayPowerUpEffect((BeePowerUps)thePlayer.EffectActive);
                }
            }
        }

        /// <summary>
        /// Resets a flower to a brand new state including resetting all the petals.
        /// put the petals back on the flower as if they weren't hit.  This happens
        /// when a player hits the stigma at the wrong time and the flower cycle
        /// starts back over.
        /// </summary>
        private void ResetFlower(Flower theFlower, FlowerResetReason resetReason)
        {
            // All petals are reset, including ones already hit, so the flower must be completed
            // again from the start.
            foreach (Petal petal in theFlower.PetalList)
            {
                petal.ResetPetal();
            }

            //play a lose sound effect for resetting a flower
            switch (resetReason)
            {
                case FlowerResetReason.PlayerHitStigma:
                    theFlower.FlowerStigma.StigmaColor = Color.Black;
                    _myAppDataSingle.GameAudioManager.PlayStigmaHit(); 
                    break;

            }

            // Inbetween holds the flower until HandleCollisions finds no bee touching it.
            theFlower.SetStateToInbetween();
        }


        /// <summary>
        /// For when all players check for stigma collision
        /// </summary>
        private bool HasAnybodyTouchedStigma(GameTime gameTime, Flower theFlower, Matrix playerTransform, Rectangle playerRectangle, bool takeAction)
        {
            bool intersected = false;

            foreach (Bee bee in _myAppDataSingle.BeePlayerList)
            {
                //Check for bee colliding
                if (HasPlayerTouchedStigma(gameTime, theFlower, playerTransform, playerRectangle, true, bee))
                {
                    intersected = true;
                }
            }

            return intersected;
        }//HasAnyoneTocuhedStigma

        /// <summary>
        /// The result depends only on whether the given rectangle overlaps the stigma's rectangle.
        /// </summary>
        private bool HasPlayerTouchedStigma(GameTime gameTime, Flower theFlower, Matrix playerTransform, Rectangle playerRectangle, bool takeAction, Bee thePlayer)
        {
            bool intersected = false;


            if (playerRectangle.Intersects(theFlower.FlowerStigma.StigmaRectangle))
            {
                intersected = true;
            }

            return intersected;
        }//HasPlayerTouchedStigmae

        /// <summary>
        /// For when all players check for petal collision
        /// </summary>
        private bool HasAnybodyTouchedAPetal(GameTime gameTime, Flower theFlower, Matrix playerTransform, Rectangle playerRectangle, bool takeAction)
        {
            bool intersected = false;

            foreach(Bee bee in _myAppDataSingle.BeePlayerList)
            {
                //Check for bee colliding
                if (this.HasPlayerTouchedAPetal(gameTime, theFlower, playerTransform, playerRectangle, true, bee))
                {
                    intersected = true;
                }
            }

            return intersected;
        }//HasAnyoneTouchedAPetal

        /// <summary>
        /// Every unhit petal is tested, without stopping at the first, so one probe can mark
        /// several petals in one call. Hit petals are skipped. Marking, recolouring, recording the
        /// pad and playing the sound happen only when takeAction is true.
        /// </summary>
        private bool HasPlayerTouchedAPetal(GameTime gameTime, Flower theFlower, Matrix playerTransform, Rectangle playerRectangle, bool takeAction, Bee thePlayer)
        {
            bool intersected = false;

            foreach (Petal petal in theFlower.PetalList)
            {
                if (!petal.PetalHit)
                {
                    if ((playerRectangle.Intersects(petal.PetalRectangle)))
                    {

                        if (takeAction)
                        {
                            petal.PetalHit = true;
                            petal.DrawColor = petal.HitColor;
                            petal.WhoTouched = thePlayer.PlayerGamePadIndex;

                            // The sound is given the flower's hit count after this petal has been
                            // marked.
                            _myAppDataSingle.GameAudioManager.PlayPetalHit(theFlower.GetPetalHitCount());
                        }

                        intersected = true;
                    }
                }
            }

            return intersected;
        }//HasPlayerTouchedAPetal

        /// <summary>
        /// Returns 0 for an empty flower list.
        /// </summary>
        public int GetFlowerStateCount(FlowerCurrentState stateLookingFor)
        {
            int stateCount = 0;

            foreach (Flower flower in _flowerList)
            {

                if (flower.State.GetState() == stateLookingFor)
                {
                    stateCount += 1;
                }
            }

            return stateCount;
        }

        /// <summary>
        /// Go through our list of flowers and see if they are all, say in the Harvest state.  
        /// This would mean the game has been won and should move to
        /// another state accordingly.
        /// </summary>
        public bool AreAllFlowersInSameState(FlowerCurrentState stateLookingFor)
        {
            bool yesTheyAreInAllOfIt = false;


            // With no flowers, 0 equals 0 and the result is true, so a stage with an empty flower
            // list completes on its first unpaused Update.
            if (GetFlowerStateCount(stateLookingFor) == _flowerList.Count)
            {
                yesTheyAreInAllOfIt = true;
            }
            else
            {
                yesTheyAreInAllOfIt = false;
            }


            return yesTheyAreInAllOfIt;
        }

        public override void  Draw(GameTime gameTime)
        {

            // The base draws the background first; text, flowers, completion prompts, bees and the
            // join prompt follow in that order, each drawn over the last.
            base.Draw(gameTime);

            //Draw all the text parts of our screen
            DrawScreenTextElements(gameTime);

            //Draw all the flowers
            foreach (Flower flower in _flowerList)
            {
                flower.Draw(gameTime);
            }

            //Draw the bees

            if (_stageComplete)
            {
                // The Stage Complete line has no icon; Continue shows A and Replay shows Y,
                // matching the buttons HandleInput acts on.
                TextHelper.DrawButtonAtBottomCenter(3, "Stage Complete", _myAppDataSingle.ActionButtonTextColor, ScreenManager.ActionButtonFont, null, _myAppDataSingle.TheGame.GetTitleSafeArea(), _spriteBatch, true);
                TextHelper.DrawButtonAtBottomCenter(2, "Continue", _myAppDataSingle.ActionButtonTextColor, ScreenManager.ActionButtonFont, _btnA, _myAppDataSingle.TheGame.GetTitleSafeArea(), _spriteBatch, true);
                TextHelper.DrawButtonAtBottomCenter(1, "Replay", _myAppDataSingle.ActionButtonTextColor, ScreenManager.ActionButtonFont, _btnY, _myAppDataSingle.TheGame.GetTitleSafeArea(), _spriteBatch, true);
            }

            foreach (Bee player in _myAppDataSingle.BeePlayerList)
            {
                // Bees draw with the ScreenManager batch, not this screen's own batch.
                player.Draw(ScreenManager.SpriteBatch, gameTime);
            }

            //If this game supports 2 players which it does
            if ((_myAppDataSingle.BeePlayerCount>1)&&(_myAppDataSingle.BeePlayerList.Count < 2))
            {
                // Uses the same condition as the join check in HandleInput, so the prompt
                // disappears once a second bee joins.
                DrawAskPlayerTwoJoin(gameTime);
            }





        }

        /// <summary>
        /// The message telling player two or more to press start
        /// </summary>
        private void DrawAskPlayerTwoJoin(GameTime gameTime)
        {
            string MessageToWrite = "Player Two Press Start";

            _spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            Rectangle titleSafeArea = _myAppDataSingle.TheGame.GetTitleSafeArea();

            // Placed at the left edge of the title-safe area, 50 pixels below its top and below
            // the timer row drawn at 10.
            Vector2 textPosition = new Vector2(titleSafeArea.X, titleSafeArea.Y + 10 + 40); 
                _spriteBatch.DrawString(_screenFont, MessageToWrite, textPosition, Color.Yellow);

            _spriteBatch.End();

            
        }//DrawAskPlayerTwoJoin

        private void DrawScreenTextElements(GameTime gameTime)
        {
            // Both timer lines share one batch and sit 10 pixels below the top of the title-safe
            // area.
            _spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);

            Rectangle titleSafeArea = _myAppDataSingle.TheGame.GetTitleSafeArea(); 


            Vector2 textPosition;

            string MessageToWrite = "Best Time: " + _myAppDataSingle.GameStageTimeManager.GetBestTimeString(_stageNumber);
            // Centred on the full viewport width, not on the title-safe area.
            textPosition = new Vector2((_myAppDataSingle.TheGame.GraphicsDevice.Viewport.Width / 2) - (_screenFont.MeasureString(MessageToWrite).X / 2), titleSafeArea.Y + 10 );
            _spriteBatch.DrawString(_screenFont, MessageToWrite, textPosition, _myAppDataSingle.GameTextColor);

            MessageToWrite = "Elapsed Time: " + _myAppDataSingle.GameStageTimeManager.GetTimeString();
            // Right-aligned to the safe area: with X 64, Width 1152 and a text width of 180, x is
            // 64 + 1152 − 180 = 1036.
            textPosition = new Vector2(titleSafeArea.X + titleSafeArea.Width - _screenFont.MeasureString(MessageToWrite).X, titleSafeArea.Y + 10);
            _spriteBatch.DrawString(_screenFont, MessageToWrite, textPosition, _myAppDataSingle.GameTextColor);

            _spriteBatch.End();
        }//DrawScreenTextElements
    }
}
