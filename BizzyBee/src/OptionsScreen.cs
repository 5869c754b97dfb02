/*
 * Edits an OptionsState held by this screen, one row per option, using only the main player's
 * controller. Up and down wrap over the rows. Left and right go to ChangeSelectedValue, which
 * steps a level by a tenth or flips a mode or flag. B, Back, or A on the Exit row hands the state
 * to BizzyBee.SaveGameOptions and closes the screen. The screen's song starts when content loads,
 * pauses while another screen covers it or has focus, and stops on exit. Draw shows each label
 * with the text of its current value.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace BizzyBee
{
    /// <summary>
    /// Lists the game options, one row each: up and down choose a row, left and right change its
    /// value. Leaving the screen commits the options through BizzyBee.SaveGameOptions.
    /// </summary>
    public class OptionsScreen : BackgroundScreen
    {
        #region Fields

        /// <summary>
        /// One press moves a level by a tenth, so ten presses go from 0 to 1.
        /// </summary>
        const float LevelStep = 0.1f;

        /// <summary>
        /// Rows and OptionsMenuItemSelection are converted by casting, so this order must follow
        /// the enum's values. The array length also sets how many rows the selection wraps over.
        /// </summary>
        static readonly string[] _rowLabels = { "Player One Controls", "Player Two Controls", "Sound Effects", "Music", "Vibration", "Exit" };

        BizzyBee _theGame;
        OptionsState _state;
        OptionsMenuItemSelection _selectedRow;

        private AppDataSingle _myAppDataSingle;
        private BackgroundMusicHelper _backgroundMusic;

        #endregion

        #region Constructors

        /// <summary>
        /// The state is a copy; the game's options change only when the screen is left.
        /// </summary>
        public OptionsScreen(BizzyBee game, OptionsState state)
        {
            _theGame = game;
            _state = state;
            // The selection starts on the first row.
            _selectedRow = OptionsMenuItemSelection.PlayerOneInputMode;
        }

        #endregion

        #region Initialization

        public override void Initialize()
        {
            _myAppDataSingle = AppDataSingle.GetSingle();

            base.Initialize();
            SetCloudDrawState(true);
        }

        public override void LoadContent()
        {
            _backgroundMusic = new BackgroundMusicHelper(BackgroundMusicToPlay.OptionsScreen);
            // The music starts as soon as content is loaded, before the first Update.
            _backgroundMusic.StartMusic();

            base.LoadContent();
        }

        public override void ExitScreen()
        {
            // StopMusic acts only if this screen's song is the one playing, so another screen's
            // song is left running.
            _backgroundMusic.StopMusic();
            base.ExitScreen();
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Only the main player's controller works the options.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex controller = _myAppDataSingle.TheGame.MainPlayer.Controller;
            int rowCount = _rowLabels.Length;

            // A only does something on the Exit row; on other rows it is ignored. The early return
            // stops a press that closes the screen from also moving the selection.
            if (input.IsNewButtonPress(Buttons.Back, controller) || input.IsNewButtonPress(Buttons.B, controller)
                || (input.IsNewButtonPress(Buttons.A, controller) && _selectedRow == OptionsMenuItemSelection.Exit))
            {
                _myAppDataSingle.GameAudioManager.PlayBeeBuzzSelectedItem();
                // ExitScreen itself does not save, so this branch is the only place the options
                // are saved.
                BizzyBee.SaveGameOptions(_state);
                ExitScreen();
                return;
            }

            if (input.IsNewButtonPress(Buttons.DPadUp, controller) || input.IsNewButtonPress(Buttons.LeftThumbstickUp, controller))
            {
                // Up from row 0 of 6 gives (0 + 6 − 1) % 6 = 5, the Exit row.
                _selectedRow = (OptionsMenuItemSelection)(((int)_selectedRow + rowCount - 1) % rowCount);
                _myAppDataSingle.GameAudioManager.PlayBeeBuzzNextItem();
            }
            else if (input.IsNewButtonPress(Buttons.DPadDown, controller) || input.IsNewButtonPress(Buttons.LeftThumbstickDown, controller))
            {
                // Down from Exit, row 5, wraps to row 0.
                _selectedRow = (OptionsMenuItemSelection)(((int)_selectedRow + 1) % rowCount);
                _myAppDataSingle.GameAudioManager.PlayBeeBuzzNextItem();
            }
            else if (input.IsNewButtonPress(Buttons.DPadLeft, controller) || input.IsNewButtonPress(Buttons.LeftThumbstickLeft, controller))
            {
                // On a mode or vibration row, left and right do the same thing, since those values
                // only flip.
                ChangeSelectedValue(-1);
            }
            else if (input.IsNewButtonPress(Buttons.DPadRight, controller) || input.IsNewButtonPress(Buttons.LeftThumbstickRight, controller))
            {
                ChangeSelectedValue(1);
            }

            base.HandleInput(input);
        }

        /// <summary>
        /// Levels move one step in the given direction, within 0 to 1; modes and vibration toggle
        /// whatever the direction.
        /// </summary>
        void ChangeSelectedValue(int direction)
        {
            switch (_selectedRow)
            {
                case OptionsMenuItemSelection.PlayerOneInputMode:
                    _state._playerOneInputMode = ToggleInputMode(_state._playerOneInputMode);
                    break;
                case OptionsMenuItemSelection.PlayerTwoInputMode:
                    _state._playerTwoInputMode = ToggleInputMode(_state._playerTwoInputMode);
                    break;
                case OptionsMenuItemSelection.FXLevel:
                    _state._fXLevel = StepLevel(_state._fXLevel, direction);
                    break;
                case OptionsMenuItemSelection.MusicLevel:
                    _state._musicLevel = StepLevel(_state._musicLevel, direction);
                    break;
                case OptionsMenuItemSelection.Vibration:
                    _state._useVibration = !_state._useVibration;
                    break;
                // The Exit row has no value, so it returns before the sound plays.
                default:
                    return;
            }
            _myAppDataSingle.GameAudioManager.PlayBeeBuzzNextItem();
        }

        static InputMode ToggleInputMode(InputMode mode)
        {
            // Any mode other than Normal becomes Normal.
            return mode == InputMode.Normal ? InputMode.Southpaw : InputMode.Normal;
        }

        /// <summary>
        /// Rounded to one decimal so repeated steps land on the tenths.
        /// </summary>
        static float StepLevel(float level, int direction)
        {
            // Example: 0.7 + 0.1 may come out as 0.79999…, which rounds to 0.8. At the ends, 1.0 +
            // 0.1 is clamped back to 1 and 0 − 0.1 to 0.
            return MathHelper.Clamp((float)Math.Round(level + direction * LevelStep, 1), 0f, 1f);
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // PauseMusic and ResumeMusic act only on a change, so calling one of them every frame
            // is fine.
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
        /// The text showing a row's value.
        /// </summary>
        string GetValueText(OptionsMenuItemSelection row)
        {
            switch (row)
            {
                case OptionsMenuItemSelection.PlayerOneInputMode:
                    return _state._playerOneInputMode.ToString();
                case OptionsMenuItemSelection.PlayerTwoInputMode:
                    return _state._playerTwoInputMode.ToString();
                case OptionsMenuItemSelection.FXLevel:
                    // Rounding before the cast keeps 0.3 × 100 = 29.999… showing as 30% rather
                    // than 29%.
                    return (int)Math.Round(_state._fXLevel * 100) + "%";
                case OptionsMenuItemSelection.MusicLevel:
                    return (int)Math.Round(_state._musicLevel * 100) + "%";
                case OptionsMenuItemSelection.Vibration:
                    return _state._useVibration ? "On" : "Off";
                default:
                    // Exit shows no value text.
                    return string.Empty;
            }
        }

        /// <summary>
        /// The title is centred at the top of the title safe area; labels sit left of the centre
        /// line and values right of it, and Exit is centred on its own.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // The base draws the background and clouds first, so the text lands on top in its own
            // batch.
            base.Draw(gameTime);

            SpriteBatch batch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.MenuFont;
            Rectangle safeArea = _theGame.GetTitleSafeArea();
            // Width / 2 is integer division, so the centre line is a whole pixel.
            float centerX = safeArea.X + safeArea.Width / 2;

            batch.Begin();

            Vector2 titleSize = ScreenManager.LargeFont.MeasureString("Options");
            batch.DrawString(ScreenManager.LargeFont, "Options",
                new Vector2(centerX - titleSize.X / 2, safeArea.Y + TextHelper.ScreenHeaderTextDistTop), _myAppDataSingle.GameTextColor);

            // The first row starts one line below the title.
            float y = safeArea.Y + TextHelper.ScreenHeaderTextDistTop + titleSize.Y + font.LineSpacing;
            for (int i = 0; i < _rowLabels.Length; i++)
            {
                // Highlighting works by comparing the enum's integer value with the row index,
                // which relies on the label order matching the enum.
                Color color = (int)_selectedRow == i ? _myAppDataSingle.ListSelectedTextColor : _myAppDataSingle.ListUnselectedTextColor;
                float labelWidth = font.MeasureString(_rowLabels[i]).X;

                if ((OptionsMenuItemSelection)i == OptionsMenuItemSelection.Exit)
                {
                    batch.DrawString(font, _rowLabels[i], new Vector2(centerX - labelWidth / 2, y), color);
                }
                else
                {
                    // Labels end 20 pixels left of the centre line and values start 20 pixels
                    // right of it, so labels right-align against the gap.
                    batch.DrawString(font, _rowLabels[i], new Vector2(centerX - 20 - labelWidth, y), color);
                    batch.DrawString(font, GetValueText((OptionsMenuItemSelection)i), new Vector2(centerX + 20, y), color);
                }
                // Rows are spaced one and a half lines apart.
                y += font.LineSpacing * 1.5f;
            }

            batch.End();
        }

        #endregion
    }
}
