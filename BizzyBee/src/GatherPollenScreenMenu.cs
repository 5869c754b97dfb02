using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BizzyBee
{
    /// <summary>
    /// Pause menu shown over a stage: Resume, Restart and Stage Selection. It reports the chosen
    /// item or a cancel through its events and then closes; the same instance is shown again on
    /// the next pause.
    /// </summary>
    public class GatherPollenScreenMenu : GameScreen
    {
        #region Fields

        MenuComponent _menu;

        #endregion

        #region Events

        public event MenuEventHandler MenuOptionSelectedEvent;
        public event MenuEventHandler MenuCanceledEvent;

        #endregion Events

        #region Initialization

        public GatherPollenScreenMenu()
        {
            IsPopup = true;
        }

        /// <summary>
        /// The AddText order gives the indices StageScreen switches on: Resume 0, Restart 1 and
        /// Stage Selection 2.
        /// </summary>
        public override void Initialize()
        {
            AppDataSingle appData = AppDataSingle.GetSingle();

            _menu = new MenuComponent(ScreenManager.Game, ScreenManager.MenuFont, ScreenManager.SpriteBatch);
            _menu.AddText("Resume");
            _menu.AddText("Restart");
            _menu.AddText("Stage Selection");
            _menu.SelectedColor = appData.ListSelectedTextColor;
            _menu.UnselectedColor = Color.White;

            _menu.MenuOptionSelected += new MenuEventHandler(MenuOptionSelected);
            _menu.MenuCanceled += new MenuEventHandler(MenuCanceled);

            _menu.Initialize();
            _menu.CenterMenu(ScreenManager.GraphicsDevice.Viewport, new Point(0, 0));

            base.Initialize();
        }

        #endregion Initialization

        #region Event Handlers

        private void MenuCanceled(int selection)
        {
            ExitScreen();
            if (MenuCanceledEvent != null)
                MenuCanceledEvent(-1);
        }

        private void MenuOptionSelected(int selection)
        {
            ExitScreen();
            if (MenuOptionSelectedEvent != null)
                MenuOptionSelectedEvent(selection);
        }

        #endregion Event Handlers

        #region Handle Input, Update and Draw

        public override void HandleInput(InputState input)
        {
            _menu.HandleInput(input);

            base.HandleInput(input);
        }

        /// <summary>
        /// Half-dims the stage behind the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            ScreenManager.FadeBackBufferToBlack(127);
            _menu.Draw(gameTime);

            base.Draw(gameTime);
        }

        #endregion
    }
}
