/*
 * Shows the main menu over the background, plays menu music and sends each chosen item to a new
 * game, another screen, the trial purchase flow or app exit. Initialize builds the item list, and
 * its order fixes the indexes that MenuMenuOptionSelected handles. LoadContent starts the music
 * that ExitScreen stops. Update runs every frame: it carries out the deferred exit, pauses music
 * while another screen is on top, swaps in a purchase-free menu once the game is bought, and steps
 * the sign-in and marketplace guides across two frames.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using GameStateManagement;
#endregion

namespace BizzyBee
{
    /// <summary>
    /// The main menu screen.
    /// </summary>
    public class MenuScreen : BackgroundScreen
    {
        #region Fields

        private MenuComponent _menu;

        Rectangle _uiBounds;
        Vector2 _selectPos;
        SpriteFont _font;

        Texture2D _btnA;
        Texture2D _gameLogo;
        Vector2 _gameLogoPos;
      
        private AppDataSingle _myAppDataSingle;
        private BackgroundMusicHelper _backgroundMusic;

        /// <summary>
        /// _showPurchaseMenuItem lets a rebuilt menu leave out the purchase entry, and _exitingGame
        /// holds Game.Exit back until Update sees the guide closed.
        /// </summary>
        bool _showPurchaseMenuItem;
        bool _exitingGame;

        #endregion

        #region Constructors

        public MenuScreen()
        {
            _showPurchaseMenuItem = true;
            _exitingGame = false;
        }

        /// <summary>
        /// Passing false keeps the purchase entry off even in trial mode;
        /// MenuMenuRefreshPurchaseMade relies on this after a purchase.
        /// </summary>
        public MenuScreen(bool ShowPurchaseMenuItem)
        {
            _showPurchaseMenuItem = ShowPurchaseMenuItem;
            _exitingGame = false;
        }

        #endregion

        #region Initialization
        public override void Initialize()
        {
            _myAppDataSingle = AppDataSingle.GetSingle();

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            _uiBounds = _myAppDataSingle.TheGame.GetTitleSafeArea();

            _selectPos = new Vector2(_uiBounds.X + _uiBounds.Width / 2 - 50, _uiBounds.Bottom - 30);

            _menu = new MenuComponent(ScreenManager.Game, ScreenManager.MenuFont);
            _menu.Initialize();

            // Indexes follow insertion order: 0 one player, 1 two player, 2 options, 3 how to
            // play, 4 credits, 5 exit, and 6 the purchase entry when present.
            _menu.AddText("One Player Game");
            _menu.AddText("Two Player Game");
            _menu.AddText("Options");
            _menu.AddText("How To Play");            
            _menu.AddText("Credits");

            _menu.AddText("Exit");

            // A seventh item exists only in trial mode with the flag set, and Update relies on a
            // count of 7 to detect it.
            if (Guide.IsTrialMode && _showPurchaseMenuItem)
            {
                _menu.AddText("Purchase Game, unlock all levels");
            }

            _menu.SelectedColor = _myAppDataSingle.ListSelectedTextColor;
            _menu.UnselectedColor = _myAppDataSingle.ListUnselectedTextColor;

            _menu.MenuOptionSelected += new MenuEventHandler(MenuMenuOptionSelected);
            _menu.MenuCanceled += new MenuEventHandler(MenuMenuCancelled);
            _menu.CenterMenu(viewport, new Point(0, 40));

            this.PresenceMode = GamerPresenceMode.AtMenu;

            base.Initialize();
            this.SetCloudDrawState(true);
        }

        /// <summary>
        /// Calls the stop menu music call on the background music helper
        /// </summary>
        override public void ExitScreen()
        {
            _backgroundMusic.StopMusic();
            //after music is stop call parent, very important do
            //not call before music stop!!
            base.ExitScreen();
        }

        #endregion

        #region Window Events

        /// <summary>
        /// Backing out returns to the start screen, replacing this menu rather than stacking on top
        /// of it.
        /// </summary>
        void MenuMenuCancelled(int selection)
        {
            ExitScreen();
            ScreenManager.AddScreen(new StartScreen(((BizzyBee)ScreenManager.Game)));
        }

        /// <summary>
        /// Rebuilds the menu without the purchase entry by replacing this screen with one created
        /// with false.
        /// </summary>
        void MenuMenuRefreshPurchaseMade()
        {
            ExitScreen();
            ScreenManager.AddScreen(new MenuScreen(false));
        }

        /// <summary>
        /// Only cases 0 and 1 leave the menu. Options, help and credits stack a screen on top, and
        /// Update pauses the music while it is there. Purchase only raises a flag for Update to act
        /// on.
        /// </summary>
        void MenuMenuOptionSelected(int selection)
        {
            switch (selection)
            {
                //"Play Game"
                case 0:
                    ExitScreen();
                    // The player count is stored before StartNewGame is called, after ExitScreen
                    // has already stopped the menu music.
                    _myAppDataSingle.BeePlayerCount = 1;
                    ((BizzyBee)ScreenManager.Game).StartNewGame(1);
                    break;
                //"Play Two Player Game"
                case 1:
                    ExitScreen();
                    _myAppDataSingle.BeePlayerCount = 2;
                    ((BizzyBee)ScreenManager.Game).StartNewGame(2);
                    break;
                //"Options",
                case 2:
                    ((BizzyBee)ScreenManager.Game).DisplayGameOptions();
                    break;
                //"How to play",
                case 3:
                    ScreenManager.AddScreen(new HelpScreen());
                    break;
                //"Purchase"
                case 6:
                    _purchaseRequested = true;
                    break;
                //"Credits"
                case 4:
                    ScreenManager.AddScreen(new CreditsScreen());
                    break;
                //"Exit"
                case 5:
                    //in trial mode, if this player is signed in, show the marketplace screen
                    SignedInGamer myGamer = SignedInGamer.SignedInGamers[_myAppDataSingle.TheGame.MainPlayer.Controller];
                    if (Guide.IsTrialMode && myGamer != null && myGamer.IsSignedInToLive)
                    {
                        Guide.ShowMarketplace(_myAppDataSingle.TheGame.MainPlayer.Controller);
                    }

                    //exit in update function to avoid stopping signin guide
                    _exitingGame = true;
                    break;
            }
        }

        #endregion

        #region Load Content

        /// <summary>
        /// This reads _myAppDataSingle, so Initialize must run first. The music helper created here
        /// is the one that Update pauses and ExitScreen stops.
        /// </summary>
        public override void LoadContent()
        {
            _font = ScreenManager.MenuFont;

            _btnA = ScreenManager.Game.Content.Load<Texture2D>("Controller/xboxControllerButtonA");
            _gameLogo = ScreenManager.Game.Content.Load<Texture2D>("Textures/Background/StartScreen_GameLogo");

            _gameLogoPos = DrawHelper.CalcLogoPosition(_myAppDataSingle.TheGame.GraphicsDevice.Viewport, _gameLogo);

            _backgroundMusic = new BackgroundMusicHelper(BackgroundMusicToPlay.MenuScreen);

            _backgroundMusic.StartMusic();
            
            base.LoadContent();
        }

        #endregion

        private bool _signInShown = false;
        private bool _purchaseRequested = false;

        #region Update and Draw

        /// <summary>
        /// Handle pad and keyboard input
        /// </summary>
        /// <param name="input"></param>
        public override void HandleInput(InputState input)
        {
            _menu.HandleInput(input);

            base.HandleInput(input);
        }

        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // While the game window is inactive, only the base update runs.
            if(ScreenManager.Game.IsActive)
            { 
                //exit was chosen, close the app once the guide is no longer shown
                if(!Guide.IsVisible && _exitingGame)
                {
                    ScreenManager.Game.Exit();
                }

                if(coveredByOtherScreen || otherScreenHasFocus)
                {
                    _backgroundMusic.PauseMusic();
                }
                else
                {
                    _backgroundMusic.ResumeMusic();
                }

                // The menu does not step while it is covered or while a system guide is open.
                if (!coveredByOtherScreen && !Guide.IsVisible)
                {
                    _menu.Update(gameTime);
                }

                // Seven items means the purchase entry is still showing. Once trial mode ends, the
                // entry is removed and the whole screen is rebuilt without it.
                if (Guide.IsTrialMode == false && _menu.MenuItems.Count == 7)
                {
                    //if game is no longer in trial mode, we can remove the option to purch
                    _menu.RemoveAt(6);
                    MenuMenuRefreshPurchaseMade();
                }

                // Purchase runs over two updates. The first shows the sign-in guide if no gamer is
                // signed in on the main controller, then sets _signInShown. The next shows the
                // marketplace only if that gamer is then signed in to Live, and clears both flags
                // either way.
                if (_purchaseRequested)
                {
                    if (Guide.IsTrialMode)
                    {
                        if (!_signInShown)
                        {
                            SignedInGamer myGamer = SignedInGamer.SignedInGamers[_myAppDataSingle.TheGame.MainPlayer.Controller];

                            if (myGamer == null && !Guide.IsVisible)
                            {
                                Guide.ShowSignIn(1, true);
                            }

                            _signInShown = true;
                        }
                        else
                        {
                            SignedInGamer myGamer = SignedInGamer.SignedInGamers[_myAppDataSingle.TheGame.MainPlayer.Controller];

                            if (myGamer != null && myGamer.IsSignedInToLive)
                            {
                                Guide.ShowMarketplace(_myAppDataSingle.TheGame.MainPlayer.Controller);
                            }

                            _purchaseRequested = false;
                            _signInShown = false;
                        }
                    }
                }
            }
           
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Draws the background screens.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // The base draws the background scene first, so the prompt and logo land on top of it.
            base.Draw(gameTime);
            //after this call we are going to draw our main menu background

            ScreenManager.SpriteBatch.Begin();

                //Draw Button press to select string text
                TextHelper.DrawButtonAtBottomCenter("Select", _myAppDataSingle.ActionButtonTextColor, ScreenManager.ActionButtonFont,
                    _btnA, _myAppDataSingle.TheGame.GetTitleSafeArea(), ScreenManager.SpriteBatch, false);

                //DrawGameTitle
                ScreenManager.SpriteBatch.Draw(_gameLogo, _gameLogoPos, Color.White);

            ScreenManager.SpriteBatch.End();

            //now that we've started the spritebatch for drawing a picture, we can call menu 
            //draw method.  Must be called after spritebatch.End()
            _menu.Draw(gameTime);
            
        }

        #endregion
    }
}
