/*
 * Shows the title screen: the game logo, a Press Start prompt and start-screen music, with cloud
 * drawing enabled in the base screen. The first start press initializes the main player, plays a
 * buzz and begins sign-in with FinishStart as the callback. FinishStart adds the menu screen and
 * exits this one, which stops the music.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

using GameStateManagement;


namespace BizzyBee
{
    public class StartScreen : BackgroundScreen
    {
        #region Fields

        BizzyBee _game;
        Vector2 _gameLogoPos;

        AppDataSingle _myAppDataSingle;

        BackgroundMusicHelper _backgroundMusic;

        Texture2D _gameLogo;

        bool _firstUpdatePassed;

        PlayerIndex _playerMainIndex;

        /// <summary>
        /// Set on the first start press, so presses during sign-in neither reinitialize nor start
        /// another sign-in.
        /// </summary>
        bool _exiting;
        #endregion



        #region Public

        public StartScreen(BizzyBee game)
        {
            _game = game;
        }

        public override void Initialize()
        {
            _myAppDataSingle = AppDataSingle.GetSingle();
            base.Initialize();

            this.SetCloudDrawState(true);
        }



        public override void LoadContent()
        {

            _gameLogo = ScreenManager.Game.Content.Load<Texture2D>("Textures/Background/StartScreen_GameLogo");
            // The position depends on the loaded logo's size, so it must follow the Load call.
            _gameLogoPos = DrawHelper.CalcLogoPosition(_myAppDataSingle.TheGame.GraphicsDevice.Viewport, _gameLogo);

            base.LoadContent();
            
            _backgroundMusic = new BackgroundMusicHelper( BackgroundMusicToPlay.StartScreen);
            _backgroundMusic.StartMusic();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // check for player one press start
            if (!_exiting)
            {
                if (InputManager.CheckPlayerOneStart(out _playerMainIndex))
                {
                    // Uses the controller that pressed start; FinishStart repeats this with the
                    // same index after sign-in.
                    _game.InitializeMain(_playerMainIndex);

                    _myAppDataSingle.GameAudioManager.PlayBeeBuzzSelectedItem();

                    _exiting = true;
                    _game.TrySignIn(new ScreenFinished(FinishStart));
                }
            }

            // check if the screen has focus, ie: screen is active
            // check if the screen is visible and covered by ysome other screen
            if (coveredByOtherScreen || otherScreenHasFocus)
            {
                // don't pause the music the first time 
                if (_firstUpdatePassed)
                {
                    // Skipped on the first covered or unfocused update; later ones pause the
                    // music. ResumeMusic runs whenever the screen is uncovered and focused.
                    _backgroundMusic.PauseMusic();
                }
                else
                {
                    _firstUpdatePassed = true;
                }
            }
            else
            {
                _backgroundMusic.ResumeMusic();
            }


            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

        }

        public override void ExitScreen()
        {
            // Stopping here means every exit path, including FinishStart, ends the start-screen
            // music.
            _backgroundMusic.StopMusic();
            base.ExitScreen();
        }
        private void FinishStart()
        {

            _game.InitializeMain(_playerMainIndex);
            _myAppDataSingle.PlayInitialPressStart = true;


            ScreenManager.AddScreen(new MenuScreen());
             ExitScreen();
        }

        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            // The base draws first in its own batch, so the logo and prompt appear on top of it.
            base.Draw(gameTime);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            TextHelper.DrawButtonAtBottomCenter("Press Start",
                _myAppDataSingle.ActionButtonTextColor,
                ScreenManager.LargeFont,
                null,    // Button texture
                 _myAppDataSingle.TheGame.GetTitleSafeArea(),
                ScreenManager.SpriteBatch,
                false);

            spriteBatch.Draw(_gameLogo, _gameLogoPos, null, Color.White);

            spriteBatch.End();
        }

        #endregion
    }
}
