/*
 * Shows error messages as popup screens drawn over a background texture, with the text wrapped
 * into the game's title-safe area and an optional "Continue" button prompt. ErrorScreen holds the
 * message, alignment and button flag and does all of the loading and drawing. Each subclass builds
 * its own message and decides what input dismisses the screen: NetworkErrorScreen sends the game
 * back to the menu on A, ControllerDisconnectScreen closes itself once its controller reports
 * connected, and DebugErrorScreen returns to the menu screen on A from the main player's
 * controller. NetworkManager is a hidden game component with a static lookup of signed-in gamers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace BizzyBee
{
    public class ErrorScreen : GameScreen
    {
        public string Error
        {
            get;
            set;
        }

        private AppDataSingle _myAppDataSingle;

        private Texture2D _background;

        private Texture2D _btnA;

        private bool _showButton;

        private TextHelper.TextAlignment _alignment;

        #region Private class variables

        /// <summary>
        /// For drawing sprites
        /// </summary>
        private SpriteBatch _batch;

        /// <summary>
        /// For writing text
        /// </summary>
        private SpriteFont _font;

        #endregion Private class variables

        private Vector2 _center;


        /// <summary>
        /// Uses centre-middle alignment and no button prompt.
        /// </summary>
        public ErrorScreen(string error) : this(error, TextHelper.TextAlignment.CenterMiddle, false)
        {
            
        }

        public ErrorScreen(string error, TextHelper.TextAlignment alignment, bool showButton)
        {
            Error = error;
            _showButton = showButton;
            _alignment = alignment;
            this.IsPopup = true;
            _myAppDataSingle = AppDataSingle.GetSingle();
        }

        public override void LoadContent()
        {
            _batch = _myAppDataSingle.GameSpriteBatch;
            _font = ScreenManager.MenuFont;
            Viewport view = ScreenManager.GraphicsDevice.Viewport;
            _center = new Vector2(view.Width / 2, view.Height / 3);
            // The message is measured before the button and background textures are loaded, so the
            // font must already be assigned here.
            Vector2 measure = _font.MeasureString(Error);
            _center.X = _center.X - (measure.X / 2);

            _btnA = ScreenManager.Game.Content.Load<Texture2D>("Controller/xboxControllerButtonA");

            //Background texture
            _background = ScreenManager.Game.Content.Load<Texture2D>("Textures/Background/StartScreen_Background");

            base.LoadContent();
        }

        public override void Draw(GameTime gameTime)
        {
            // A fade value of 255 blacks out the screens behind completely before the background
            // is drawn at the origin.
            ScreenManager.FadeBackBufferToBlack(255);
            
            _batch.Begin();
            _batch.Draw(_background, new Vector2(0, 0), null, Color.White);
            
            //Draw error text
            TextHelper.DrawStringWrapText(_myAppDataSingle.GameSpriteBatch, _font, Error, _myAppDataSingle.TheGame.GetTitleSafeArea(), _myAppDataSingle.GameTextColor, _alignment, true, new Vector2(0f, 0f));
            _batch.End();

            // The button prompt is drawn only after the text batch has ended.
            if (_showButton == true)
            {
                TextHelper.DrawButtonAtBottomCenter("Continue", _myAppDataSingle.GameTextColor, this.ScreenManager.ActionButtonFont, _btnA, _myAppDataSingle.TheGame.GetTitleSafeArea(), _myAppDataSingle.GameSpriteBatch, true);
            }

            //Call base class, for transitions
            base.Draw(gameTime);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {            
            //Call base class, for transitions
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
    }

    public class NetworkErrorScreen : ErrorScreen
    {
        public NetworkErrorScreen (Exception e) : base (e.Message)
        {                
            // Error already holds e.Message from the base constructor, so the result reads
            // "Network Error: " plus that message, then a blank line and the exit hint.
            this.Error = "Network Error: " + this.Error + "\n\nPress A to exit";
        }        

        public override void HandleInput(InputState input)
        {
            // This uses the overload with no controller argument, unlike the one in
            // DebugErrorScreen.
            if (input.IsNewButtonPress(Buttons.A))
            {
                ((BizzyBee)this.ScreenManager.Game).FailToMenu();
            }

            base.HandleInput(input);
        }

    }

    public class NetworkManager : DrawableGameComponent
    {
        public NetworkManager(Game game) : base(game)
        {
            this.Visible = false;
        }

        /// <summary>
        /// Returns the first signed-in gamer whose PlayerIndex matches, or null when no gamer is
        /// signed in on that index.
        /// </summary>
        public static SignedInGamer FindGamer(PlayerIndex index)
        {
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (gamer.PlayerIndex == index)
                    return gamer;
            }

            return null;
        }        
    }
    public class ControllerDisconnectScreen : ErrorScreen
    {
        PlayerIndex _player;


        /// <summary>
        /// The message names the controller by its PlayerIndex value, for example "Controller
        /// number Two".
        /// </summary>
        public ControllerDisconnectScreen (PlayerIndex player) : base ("Controller number " + player.ToString() + ", the main controller has been disconnected.  Please reconnect it to continue.")
        {
            _player = player;
        }

        public override void HandleInput(InputState input)
        {
            // The screen stays up until the gamepad slot for the stored player reports it is
            // connected again, and base input handling still runs afterwards.
            if (input.CurrentGamePadStates[(int)_player].IsConnected == true)
                ExitScreen();

            base.HandleInput(input);
        }
    }

    public class DebugErrorScreen : ErrorScreen
    {
        private AppDataSingle _myAppDataSingle;

        /// <summary>
        /// The displayed text is the exception message, then " Stack: ", then the full stack trace.
        /// </summary>
        public DebugErrorScreen(Exception ex, TextHelper.TextAlignment alignment, bool showButton) : base(ex.Message + " Stack: " + ex.StackTrace, alignment, showButton)
        {
            _myAppDataSingle = AppDataSingle.GetSingle();
        }

        public override void HandleInput(InputState input)
        {

            // Only A from the main player's controller dismisses this screen. The early return
            // skips base input handling after the screen has exited and the menu has been
            // requested.
            if (input.IsNewButtonPress(Buttons.A, _myAppDataSingle.TheGame.MainPlayer.Controller))
            {
                ExitScreen();
                _myAppDataSingle.TheGame.ReturnToMenuScreen();
                return;
            }

            base.HandleInput(input);
        }

        public override void Draw(GameTime gameTime)
        {

            base.Draw(gameTime);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
    }
}
