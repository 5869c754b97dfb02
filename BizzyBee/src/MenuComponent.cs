/*
 * Keeps menu item texts and their screen positions in two parallel lists, and AddText and RemoveAt
 * always change both together. New positions are zero until CenterMenu lays them out, so
 * CenterMenu must run after the last item is added. HandleInput reads every pad, wraps the
 * selection at both ends, plays sounds through the shared audio manager, and raises
 * MenuOptionSelected or MenuCanceled with the current index. Draw uses the batch given to the
 * constructor, or one made in Initialize.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BizzyBee
{
    /// <summary>
    /// A vertical list of text items: up and down move the selection, A chooses the item and B or
    /// Back cancels. The owning screen passes it input and calls Update and Draw.
    /// </summary>
    public class MenuComponent : DrawableGameComponent
    {
        SpriteFont _font;
        SpriteBatch _batch;
        List<string> _menuItems = new List<string>();
        List<Vector2> _positions = new List<Vector2>();
        /// <summary>
        /// Starts at 0, the first item, and is the index passed to both events.
        /// </summary>
        int _selectedIndex;

        public event MenuEventHandler MenuOptionSelected;
        public event MenuEventHandler MenuCanceled;

        public Color SelectedColor { get; set; }
        public Color UnselectedColor { get; set; }

        /// <summary>
        /// This is the live list; adding items through it skips _positions, so AddText is the way
        /// to add items.
        /// </summary>
        public List<string> MenuItems
        {
            get { return _menuItems; }
        }

        public MenuComponent(Game game, SpriteFont font)
            : this(game, font, null)
        {
        }

        public MenuComponent(Game game, SpriteFont font, SpriteBatch batch)
            : base(game)
        {
            _font = font;
            _batch = batch;
            SelectedColor = Color.Yellow;
            UnselectedColor = Color.White;
        }

        public override void Initialize()
        {
            // Without a batch from the constructor, Initialize must run before Draw.
            if (_batch == null)
                _batch = new SpriteBatch(GraphicsDevice);

            base.Initialize();
        }

        public void AddText(string text)
        {
            _menuItems.Add(text);
            _positions.Add(Vector2.Zero);
        }

        public void RemoveAt(int index)
        {
            _menuItems.RemoveAt(index);
            _positions.RemoveAt(index);
            // Keeps the selection inside the shorter list: with 3 items and the last selected,
            // removing index 2 moves the selection to index 1.
            _selectedIndex = MathHelper.Clamp(_selectedIndex, 0, _menuItems.Count - 1);
        }

        /// <summary>
        /// Centres each item across the viewport and the whole list down it, moved by offset.
        /// </summary>
        public void CenterMenu(Viewport viewport, Point offset)
        {
            // The height terms are whole numbers, so the halving is integer division. Example:
            // height 720, 3 items, line spacing 40 gives (720 − 120) / 2 = 300 for the first
            // item's top, plus offset.Y.
            float y = (viewport.Height - _menuItems.Count * _font.LineSpacing) / 2 + offset.Y;

            for (int i = 0; i < _menuItems.Count; i++)
            {
                // Each row is centred by its own width, so rows of different lengths line up on
                // the centre.
                float width = _font.MeasureString(_menuItems[i]).X;
                _positions[i] = new Vector2((viewport.Width - width) / 2 + offset.X, y);
                y += _font.LineSpacing;
            }
        }

        public void HandleInput(InputState input)
        {
            // An empty menu ignores input, which also keeps the modulo below from dividing by
            // zero.
            if (_menuItems.Count == 0)
                return;

            AudioManager audio = AppDataSingle.GetSingle().GameAudioManager;

            if (input.IsNewButtonPress(Buttons.DPadUp) || input.IsNewButtonPress(Buttons.LeftThumbstickUp))
            {
                // Up from the first of 3 items gives (0 + 3 − 1) % 3 = 2, the last item.
                _selectedIndex = (_selectedIndex + _menuItems.Count - 1) % _menuItems.Count;
                audio.PlayBeeBuzzNextItem();
            }
            else if (input.IsNewButtonPress(Buttons.DPadDown) || input.IsNewButtonPress(Buttons.LeftThumbstickDown))
            {
                // Down from the last item wraps to 0.
                _selectedIndex = (_selectedIndex + 1) % _menuItems.Count;
                audio.PlayBeeBuzzNextItem();
            }
            else if (input.IsNewButtonPress(Buttons.A))
            {
                // The press is taken from any of the four pads, since the overload without a
                // player index is used. Selecting plays a sound before raising the event;
                // cancelling plays none.
                audio.PlayBeeBuzzSelectedItem();
                if (MenuOptionSelected != null)
                    MenuOptionSelected(_selectedIndex);
            }
            else if (input.IsNewButtonPress(Buttons.B) || input.IsNewButtonPress(Buttons.Back))
            {
                if (MenuCanceled != null)
                    MenuCanceled(_selectedIndex);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            _batch.Begin();
            for (int i = 0; i < _menuItems.Count; i++)
            {
                // Only the item at _selectedIndex gets SelectedColor.
                _batch.DrawString(_font, _menuItems[i], _positions[i], i == _selectedIndex ? SelectedColor : UnselectedColor);
            }
            _batch.End();
        }
    }
}
