using System.Linq;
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
    /// <summary>
    /// In-game pause menu that reports the chosen item or a cancel through its events and then
    /// closes.
    /// </summary>
    public class GamePlayMenu : GameScreen
    {
        #region Fields

        MenuComponent menu;

        #endregion

        #region Events

        public event MenuEventHandler MenuOptionSelected;
        public event MenuEventHandler MenuCanceled;

        #endregion Events

        #region Initialization

        public GamePlayMenu()
        {
            // As a popup, this screen leaves the gameplay screen beneath it drawn.
            IsPopup = true;
        }

        /// <summary>
        /// Sets up menu screen
        /// </summary>
        public override void Initialize()
        {
            menu = new MenuComponent(this.ScreenManager.Game, ScreenManager.MenuFont, ScreenManager.SpriteBatch);
            // The order of AddText fixes the indices passed to MenuOptionSelected: Resume 0, Help
            // 1, Options 2, Restart 3 and Quit to Main Menu 4. Inserting an item shifts every
            // index after it.
            menu.AddText("Resume");
            menu.AddText("Help");
            menu.AddText("Options");
            menu.AddText("Restart");
            menu.AddText("Quit to Main Menu");

            //Listeners to handle select and cancel events
            menu.MenuOptionSelected += new MenuEventHandler(menu_MenuOptionSelected);
            // Handlers are attached before the menu's Initialize, so no selection can be missed.
            menu.MenuCanceled += new MenuEventHandler(menu_MenuCanceled);

            //Call this to do the dirty work
            this.menu.Initialize();

            //This centers each menu item topto bottom and left to right, based on number and size of items added
            Viewport view = ScreenManager.GraphicsDevice.Viewport;
            // Must follow every AddText and the Initialize call, since centring depends on the
            // number and size of the items.
            menu.CenterMenu(view, new Point (0,0));

            //Slide menu in from top
            TransitionPosition = 0.5f;

            //Call down to base class
            base.Initialize();
        }

        #endregion Initialization

        #region Loading Graphics

        public override void LoadContent()
        {
            //Nothing loaded in this screen since it is only a menu
            base.LoadContent();
        }

        #endregion Loading Graphics

        #region Event Handlers

        /// <summary>
        /// Menu choose cancelled
        /// </summary>
        /// <param name="selection"></param>
        private void menu_MenuCanceled(int selection)
        {
            // A cancel is reported to listeners as selection -1, and then the screen closes.
            MenuCanceled(-1);
            ExitScreen();
        }

        /// <summary>
        /// Selected menu item
        /// </summary>
        /// <param name="selection">The index of the selected menu item</param>
        private void menu_MenuOptionSelected(int selection)
        {
            // Listeners run synchronously before ExitScreen, so they can push another screen while
            // this one is still closing.
            MenuOptionSelected(selection);
            ExitScreen();
        }

        #endregion Event Handlers

        #region Handle Input

        /// <summary>
        /// Responds to user input by passing it on to the menu.
        /// </summary>
        /// <param name="input">The gamestate input object</param>
        public override void HandleInput(InputState input)
        {
            menu.HandleInput(input);

            //Call down to base class
            base.HandleInput(input);
        }

        #endregion Handle Input

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            //Call down to base class
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Fades the screen behind and draws the menu
        /// </summary>
        public override void Draw(GameTime gameTime)
        {            
            // An alpha of 127 half-dims the gameplay that stays drawn behind this popup.
            ScreenManager.FadeBackBufferToBlack(127);
            menu.Draw(gameTime);

            //Call down to base class
            base.Draw(gameTime);
        }

        #endregion Update and Draw
    }
}
