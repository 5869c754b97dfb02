/*
 * Draws a honeycomb boost gauge for one player and fills it in proportion to that bee's boost
 * reserve. The constructor fixes the gauge's origin and colour pair by checking whether the player
 * index belongs to the game's main player. LoadContent must load the comb texture before Draw is
 * called. Draw lays a grey row of cells, then overdraws the filled cells in the player's colours,
 * and Update does nothing.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BizzyBee
{
    public class BoostGauge
    {
        AppDataSingle _myAppDataSingle;

        SpriteBatch _spriteBatch;

        Texture2D _honeyComb;
        Vector2 _boostGaugeOrigin;

        /// <summary>
        /// These are the horizontal step between cells and the vertical offset of the paired combs
        /// on odd cells, in pixels, so cell 3 sits 33 pixels right of the origin.
        /// </summary>
        const int HoneyCombXInc = 11;
        const int HoneyCombYInc = 7;

        /// <summary>
        /// With ReservePerCell at 5, twenty cells span a reserve of 100.
        /// </summary>
        public static int GaugeCellCount
        {
            get
            { 
                return 20;
            }
        }

        public static int ReservePerCell
        {
            get
            {
                return 5;
            }
        }

        Color _combSingleColor;
        Color _combDoubleColor;


        /// <summary>
        /// The main player's gauge sits 10 pixels below the top of uiBounds and any other player's
        /// 40 pixels lower, so two gauges stack without overlapping. The check reads MainPlayer, so
        /// the main player must already be set.
        /// </summary>
        public Vector2 CalcBoostGaugePosition(PlayerIndex thePlayerIndex, Rectangle uiBounds)
        {
            //default always on top
            Vector2 BoostGaugeOrigin = new Vector2(uiBounds.X, uiBounds.Y + 10);

            if(thePlayerIndex == _myAppDataSingle.TheGame.MainPlayer.Controller)
            {
                BoostGaugeOrigin = new Vector2(uiBounds.X, uiBounds.Y + 10);
            }
            else
            {
                //40 is our area reserved: height
                BoostGaugeOrigin = new Vector2(uiBounds.X, uiBounds.Y + 10 + 40);
            }

            return BoostGaugeOrigin;
        }

        public BoostGauge(PlayerIndex thePlayerIndex, Rectangle uiBounds)
        {
            _myAppDataSingle = AppDataSingle.GetSingle();

            _spriteBatch = _myAppDataSingle.GameSpriteBatch;

            _boostGaugeOrigin = CalcBoostGaugePosition(thePlayerIndex, uiBounds);

            SetCombColors(thePlayerIndex);
        }

        /// <summary>
        /// The two players get swapped colours: the main player has light yellow single cells and
        /// black paired cells, and the other player has the reverse, so the gauges can be told
        /// apart.
        /// </summary>
        private void SetCombColors(PlayerIndex thePlayerIndex)
        {
            if(thePlayerIndex == _myAppDataSingle.TheGame.MainPlayer.Controller)
            {
                _combSingleColor = Color.LightYellow;
                _combDoubleColor = Color.Black ;
            }
            else
            {
                _combSingleColor = Color.Black;
                _combDoubleColor = Color.LightYellow;
            }
        }





        #region Update and Draw

        public void LoadContent()
        {
            _honeyComb = _myAppDataSingle.TheGame.Content.Load<Texture2D>("Textures/ScreenObjects/HoneyComb");
        }

        public void Update(GameTime gameTime)
        {

        }


        /// <summary>
        /// This begins and ends its own sprite batch, so it must not be called while
        /// GameSpriteBatch is already between Begin and End.
        /// </summary>
        public void Draw(Bee BeePlayer, GameTime gameTime)
        {
            _myAppDataSingle.GameSpriteBatch.Begin();

            //draw gray combs
            for (int i = 0; i < GaugeCellCount; i++)
            {

                // Odd cells draw two combs, one above and one below the centre line, and even
                // cells draw one on it, which gives a zig-zag strip.
                if (i % 2 != 0)
                {
                    _myAppDataSingle.GameSpriteBatch.Draw(_honeyComb,
                       new Vector2(_boostGaugeOrigin.X + HoneyCombXInc * i, _boostGaugeOrigin.Y + HoneyCombYInc),
                       Color.Gray);
                    _myAppDataSingle.GameSpriteBatch.Draw(_honeyComb,
                       new Vector2(_boostGaugeOrigin.X + HoneyCombXInc * i, _boostGaugeOrigin.Y - HoneyCombYInc),
                       Color.Gray);
                }
                else
                {
                    _myAppDataSingle.GameSpriteBatch.Draw(_honeyComb,
                                                    new Vector2(_boostGaugeOrigin.X + HoneyCombXInc * i, _boostGaugeOrigin.Y),
                                                    Color.Gray);

                }



            }



            //fill the combs that still hold boost reserve, from the left
            for (int filledCount = GaugeCellCount - (100 - (int)BeePlayer.BoostReserve) / ReservePerCell,
                     i = 0; i < filledCount; i++)
            {
                // The fill count is 20 minus the spent reserve in whole cells. A reserve of 63.9
                // truncates to 63, spending 37, and 37 / 5 = 7, so 13 cells fill; a reserve of 100
                // fills all 20.
                if (i % 2 != 0)
                {
                    _myAppDataSingle.GameSpriteBatch.Draw(_honeyComb,
                       new Vector2(_boostGaugeOrigin.X + HoneyCombXInc * i, _boostGaugeOrigin.Y + HoneyCombYInc),
                       _combDoubleColor);
                    _myAppDataSingle.GameSpriteBatch.Draw(_honeyComb,
                       new Vector2(_boostGaugeOrigin.X + HoneyCombXInc * i, _boostGaugeOrigin.Y - HoneyCombYInc),
                       _combDoubleColor);
                }
                else
                {
                    _myAppDataSingle.GameSpriteBatch.Draw(_honeyComb,
                                                    new Vector2(_boostGaugeOrigin.X + HoneyCombXInc * i, _boostGaugeOrigin.Y),
                                                    _combSingleColor);

                }
            }

            
            _myAppDataSingle.GameSpriteBatch.End();
        }

        #endregion
    }
}
