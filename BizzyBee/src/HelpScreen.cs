#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XmlContentGameDialog;
#endregion

namespace BizzyBee
{
    /// <summary>
    /// Shows the how-to-play pages one at a time: A or right goes to the next page, left to the
    /// previous one, and B or Back closes the screen onto the main menu beneath it.
    /// </summary>
    public class HelpScreen : BackgroundScreen
    {
        #region Fields

        private AppDataSingle _myAppDataSingle;
        private BackgroundMusicHelper _backgroundMusic;
        private List<GameDialog> _helpPages;
        int _activePage;

        Texture2D _btnA;
        SpriteFont _titleFont;
        SpriteFont _textFont;

        #endregion

        #region Initialization

        public override void Initialize()
        {
            _myAppDataSingle = AppDataSingle.GetSingle();
            _activePage = 0;

            base.Initialize();
            SetCloudDrawState(true);
        }

        public override void LoadContent()
        {
            _titleFont = ScreenManager.LargeFont;
            _textFont = ScreenManager.MenuFont;
            _btnA = ScreenManager.Game.Content.Load<Texture2D>("Controller/xboxControllerButtonA");

            // Pages are shown in TextId order.
            _helpPages = ScreenManager.Game.Content.Load<List<GameDialog>>(ConstantHelper.HelpTextSet);
            _helpPages.Sort((a, b) => a.TextId.CompareTo(b.TextId));

            // Music starts here and ExitScreen stops it, so ExitScreen must not run before
            // LoadContent.
            _backgroundMusic = new BackgroundMusicHelper(BackgroundMusicToPlay.HelpScreen);
            _backgroundMusic.StartMusic();

            base.LoadContent();
        }

        /// <summary>
        /// The main menu stays beneath this screen, so closing it is all that is needed.
        /// </summary>
        public override void ExitScreen()
        {
            _backgroundMusic.StopMusic();
            base.ExitScreen();
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Only the main player's controller works the screen; paging wraps around at both ends.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex controller = _myAppDataSingle.TheGame.MainPlayer.Controller;

            if (input.IsNewButtonPress(Buttons.Back, controller) || input.IsNewButtonPress(Buttons.B, controller))
            {
                ExitScreen();
                return;
            }

            if (input.IsNewButtonPress(Buttons.A, controller)
                || input.IsNewButtonPress(Buttons.DPadRight, controller) || input.IsNewButtonPress(Buttons.LeftThumbstickRight, controller))
            {
                _activePage = (_activePage + 1) % _helpPages.Count;
                _myAppDataSingle.GameAudioManager.PlayBeeBuzzNextItem();
            }
            else if (input.IsNewButtonPress(Buttons.DPadLeft, controller) || input.IsNewButtonPress(Buttons.LeftThumbstickLeft, controller))
            {
                _activePage = (_activePage + _helpPages.Count - 1) % _helpPages.Count;
                _myAppDataSingle.GameAudioManager.PlayBeeBuzzNextItem();
            }

            base.HandleInput(input);
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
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

        /// <summary>
        /// The page title sits at the top of the title safe area, the page text below it, and the
        /// "Next" hint with the A button at the bottom.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            SpriteBatch batch = ScreenManager.SpriteBatch;
            Rectangle safeArea = _myAppDataSingle.TheGame.GetTitleSafeArea();
            GameDialog page = _helpPages[_activePage];

            batch.Begin();

            Rectangle titleBounds = TextHelper.DrawStringWrapText(batch, _titleFont, page.TextTag, safeArea,
                _myAppDataSingle.GameTextColor, TextHelper.TextAlignment.Top, true, Vector2.Zero);

            Rectangle textArea = new Rectangle(safeArea.X, safeArea.Y + titleBounds.Height + _textFont.LineSpacing,
                safeArea.Width, safeArea.Height - titleBounds.Height - _textFont.LineSpacing);
            TextHelper.DrawStringWrapText(batch, _textFont, page.TextMessage, textArea,
                _myAppDataSingle.GameTextColor, TextHelper.TextAlignment.Top, true, Vector2.Zero);

            TextHelper.DrawButtonAtBottomCenter("Next", _myAppDataSingle.ActionButtonTextColor, ScreenManager.ActionButtonFont,
                _btnA, safeArea, batch, false);

            batch.End();
        }

        #endregion
    }
}
