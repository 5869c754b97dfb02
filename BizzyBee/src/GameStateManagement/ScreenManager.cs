/*
 * Owns the screen stack and the shared batch, fonts and blank texture that screens use. Each
 * frame, Update reads the pads once and walks a snapshot of the stack from top to bottom. Two
 * flags pass down that walk: the first active screen gets the input, and the first active
 * non-popup screen marks every screen below it as covered. Draw then walks bottom up and skips
 * hidden screens. A screen added before Initialize is set up in LoadContent, and one added later
 * is set up at once in AddScreen.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameStateManagement;

namespace BizzyBee
{
    /// <summary>
    /// Keeps the stack of screens: updates them from the top down, gives the input to the top
    /// active screen, and draws them from the bottom up.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        List<GameScreen> _screens = new List<GameScreen>();
        InputState _input = new InputState();
        Texture2D _blankTexture;
        /// <summary>
        /// Stays false until Initialize runs; AddScreen checks it to decide whether to set a screen
        /// up at once.
        /// </summary>
        bool _isInitialized;

        public bool TraceEnabled { get; set; }
        public SpriteBatch SpriteBatch { get; private set; }
        public SpriteFont MenuFont { get; private set; }
        public SpriteFont LargeFont { get; private set; }
        public SpriteFont ActionButtonFont { get; private set; }

        public ScreenManager(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            // base.Initialize has already run LoadContent, which set up every screen added so far,
            // so only later screens need AddScreen to do it.
            _isInitialized = true;
        }

        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            MenuFont = Game.Content.Load<SpriteFont>("Fonts/Game24");
            LargeFont = Game.Content.Load<SpriteFont>("Fonts/Game36");
            ActionButtonFont = Game.Content.Load<SpriteFont>("Fonts/Game18");
            _blankTexture = Game.Content.Load<Texture2D>("whitepixel");

            // These screens were added before the fonts and batch existed, so their setup waits
            // until those are loaded above.
            foreach (GameScreen screen in _screens)
            {
                screen.Initialize();
                screen.LoadContent();
            }
        }

        public override void Update(GameTime gameTime)
        {
            _input.Update();

            // When the game window isn't active, this starts true, so no screen gets input this
            // frame.
            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;

            // A screen may add or remove screens while it updates, so a copy is walked.
            GameScreen[] screensToUpdate = GetScreens();
            // The last screen in the list is the top one. Example: with a Stage below a pause
            // popup on top, the popup updates first, is active and takes the input; it is a popup,
            // so the Stage is not covered, stays Active and is still drawn behind it.
            for (int i = screensToUpdate.Length - 1; i >= 0; i--)
            {
                GameScreen screen = screensToUpdate[i];
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(_input);
                        otherScreenHasFocus = true;
                    }

                    // A screen covering the ones below only counts if it is itself active; a
                    // hidden screen passes the flag down unchanged.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }

            if (TraceEnabled)
                Debug.WriteLine(string.Join(", ", _screens.ConvertAll(screen => screen.GetType().Name)));
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in GetScreens())
            {
                // A screen becomes Hidden in its own Update when covered, so its last Update
                // decides whether it draws.
                if (screen.ScreenState != ScreenState.Hidden)
                    screen.Draw(gameTime);
            }
        }

        public void AddScreen(GameScreen screen)
        {
            // Set before Initialize, because screens reach the fonts and device through this
            // property while setting up.
            screen.ScreenManager = this;

            if (_isInitialized)
            {
                screen.Initialize();
                screen.LoadContent();
            }

            // The screen joins the top of the stack, so it is updated first and gets input next
            // frame.
            _screens.Add(screen);
        }

        public void RemoveScreen(GameScreen screen)
        {
            _screens.Remove(screen);
        }

        public GameScreen[] GetScreens()
        {
            return _screens.ToArray();
        }

        /// <summary>
        /// Darkens what is drawn so far; 255 blacks it out.
        /// </summary>
        public void FadeBackBufferToBlack(int alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            SpriteBatch.Begin();
            // The alpha is scaled to 0–1: for example, 127 draws black at about 0.5 opacity,
            // half-dimming what is beneath.
            SpriteBatch.Draw(_blankTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.Black * (alpha / 255f));
            SpriteBatch.End();
        }
    }
}
