/*
 * Shows the credits loaded from the Dialog/Credits content one entry at a time, fading each in and
 * out in black text over the background. Update advances a fade progress value from 0 to 1 over
 * four seconds. Draw turns that value into alpha, flips between fade-in and fade-out when alpha
 * reaches 255 or 0, and moves to the next credit after each fade-out, wrapping at the end. A, B
 * and Back all return to the menu.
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
using XmlContentGameDialog;
#endregion

namespace BizzyBee
{
    public class CreditsScreen : BackgroundScreen
    {
        #region Fields
        public struct CreditsText
        {
            public string _textTag;
            public short _textId;
            public string _textMessage;           
        }

        /// <summary>
        /// Index into _creditsText of the credit on screen. Draw indexes the list directly, so the
        /// content needs at least one entry.
        /// </summary>
        int _activeCredit = 0;
        /// <summary>
        /// Fade progress from 0 to 1; Draw resets it on each phase change.
        /// </summary>
        float _colorFadeTransition = 0f;
        Color _textColor = Color.Black;
        /// <summary>
        /// A full fade, progress from 0 to 1, takes four seconds.
        /// </summary>
        TimeSpan _fadeIn = TimeSpan.FromSeconds(4.0);
        TimeSpan _fadeOut = TimeSpan.FromSeconds(4.0);

        AppDataSingle _myAppDataSingle;
        private List<GameDialog> _creditsXmlList = new List<GameDialog>();
        private Texture2D _btnA;
        SpriteFont _creditsFontWho;
        SpriteFont _creditsFontWhat;


        List<CreditsText> _creditsText;

        enum TextFadeType
        {
            FadeIn,
            FadeOut
        }
        TextFadeType _activeFadeType;
        private BackgroundMusicHelper _backgroundMusic;
        #endregion


        #region Initialization
        public override void Initialize()
        {
            _myAppDataSingle = AppDataSingle.GetSingle();
            // Starting in fade-out at progress 0 gives alpha 255, so the first credit appears
            // fully visible and then fades out.
            _activeFadeType = TextFadeType.FadeOut;
            _colorFadeTransition = 0f;

            base.Initialize();

            SetCloudDrawState(true);
        }

        public override void ExitScreen()
        {
            _backgroundMusic.StopMusic();
            base.ExitScreen();
        }

        public override void LoadContent()
        {
            _btnA = ScreenManager.Game.Content.Load<Texture2D>("Controller/xboxControllerButtonA");

            _creditsFontWho = ScreenManager.Game.Content.Load<SpriteFont>("Fonts/Game36");
            _creditsFontWhat = ScreenManager.Game.Content.Load<SpriteFont>("Fonts/Game24");

            LoadCreditsContent();
            
            // The music helper is created here, and Update and ExitScreen use it, so LoadContent
            // must run before them.
            _backgroundMusic = new BackgroundMusicHelper(BackgroundMusicToPlay.CreditsScreen);
            _backgroundMusic.StartMusic();


            base.LoadContent();
        }
        #endregion

        private void LoadCreditsContent()
        {
            _creditsXmlList = ScreenManager.Game.Content.Load<List<GameDialog>>("Dialog/Credits");

            _creditsText = new List<CreditsText>();
            // Each dialog entry is copied into a CreditsText in content order.
            foreach (GameDialog dialog in _creditsXmlList)
            {
                CreditsText credit = new CreditsText();
                credit._textId = dialog.TextId;
                credit._textTag = dialog.TextTag;
                credit._textMessage = dialog.TextMessage;
                _creditsText.Add(credit);
            }
        }

        #region Handle Input
        /// <summary>
        /// Responds to user input.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // We respond to Back, B, or A, which all back out of the screen.
            if (input.IsNewButtonPress(Buttons.Back, _myAppDataSingle.TheGame.MainPlayer.Controller)
                || input.IsNewButtonPress(Buttons.B, _myAppDataSingle.TheGame.MainPlayer.Controller))
            {
                ExitScreen();
                _myAppDataSingle.TheGame.ReturnToMenuScreen();
                return;
            }

            if (input.IsNewButtonPress(Buttons.A, _myAppDataSingle.TheGame.MainPlayer.Controller))
            {
                // Only A plays the buzz. This branch does not return, so base.HandleInput still
                // runs afterwards.
                _myAppDataSingle.GameAudioManager.PlayBeeBuzzSelectedItem();
                ExitScreen();
                _myAppDataSingle.TheGame.ReturnToMenuScreen();
            }

            base.HandleInput(input);
        }
        #endregion
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Progress grows by elapsed time over the fade length and is clamped to 1. Example:
            // 16.7 ms per frame divided by 4000 ms is about 0.0042, so about 240 frames reach 1.
            float fadeInTransitionState = (float)gameTime.ElapsedGameTime.TotalMilliseconds / (float)_fadeIn.TotalMilliseconds;

            // fade in
            _colorFadeTransition = MathHelper.Clamp(_colorFadeTransition + fadeInTransitionState, 0, 1f);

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
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            _myAppDataSingle.GameSpriteBatch.Begin();

            if (_activeFadeType == TextFadeType.FadeIn)
            {
                // Alpha grows with the square of progress. Example: progress 0.5 gives 255 × 0.25
                // = 63.75, truncated to 63. The color channels stay those of black.
                _textColor = new Color(_textColor.R, _textColor.B, _textColor.G, (byte)(255 * (Math.Pow(_colorFadeTransition, 2))));
            }
            else
            {
                // Mirror of the fade-in. Example: progress 0.5 gives 255 - 63.75 = 191.25,
                // truncated to 191.
                _textColor = new Color(_textColor.R, _textColor.B, _textColor.G, (byte)(255 - (255 * (Math.Pow(_colorFadeTransition, 2)))));
            }

            // Full alpha only occurs at progress 1, so the text is fully opaque before the same
            // credit starts fading out.
            if (_textColor.A == 255 && _activeFadeType == TextFadeType.FadeIn)
            {
                this._colorFadeTransition = 0;
                _activeFadeType = TextFadeType.FadeOut;
            }
            else if (_textColor.A == 0 && _activeFadeType == TextFadeType.FadeOut)
            {
                _activeFadeType = TextFadeType.FadeIn;
                this._colorFadeTransition = 0;
                _activeCredit++;
                // Past the last credit the index wraps back to 0.
                if (_activeCredit > _creditsText.Count - 1)
                {
                    _activeCredit = 0;
                }
            }
            // DRAW NAME HERE
            TextHelper.DrawStringWrapText(_myAppDataSingle.GameSpriteBatch, _creditsFontWho,
                _creditsText[_activeCredit]._textTag,
                _myAppDataSingle.TheGame.GetTitleSafeArea(),
                _textColor,
                TextHelper.TextAlignment.CenterMiddle,
                true,
                new Vector2(0, 0));

            // The message area starts below the name by twice the name's text height; its width
            // and height are those of the title-safe area.
            Rectangle TitleSafeArea = new Rectangle(_myAppDataSingle.TheGame.GetTitleSafeArea().X,
                                                    _myAppDataSingle.TheGame.GetTitleSafeArea().Y + 
                                                          ((int)_creditsFontWho.MeasureString(_creditsText[_activeCredit]._textTag).Y)*2,
                                                    _myAppDataSingle.TheGame.GetTitleSafeArea().Width,
                                                    _myAppDataSingle.TheGame.GetTitleSafeArea().Height);
            // DRAW CREDITS TEXT HERE
            TextHelper.DrawStringWrapText(_myAppDataSingle.GameSpriteBatch, _creditsFontWhat,
                _creditsText[_activeCredit]._textMessage,
                TitleSafeArea,
                _textColor,
                TextHelper.TextAlignment.CenterMiddle,
                false,
                new Vector2(0, 0));


            // The batch ends before the button helper is called with the sprite batch.
            _myAppDataSingle.GameSpriteBatch.End();

            // Draw Controller A Button in bottom center
            TextHelper.DrawButtonAtBottomCenter("Finished", _myAppDataSingle.ActionButtonTextColor,
                    ScreenManager.ActionButtonFont, _btnA, _myAppDataSingle.TheGame.GetTitleSafeArea(),
                    _myAppDataSingle.GameSpriteBatch, true);

        }
    }
}
