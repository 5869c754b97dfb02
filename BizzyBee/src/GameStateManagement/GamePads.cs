/*
 * Keeps one GamePadHelper for each of the four player indexes. The indexer picks the helper by the
 * index's integer value, from One as 0 to Four as 3. Update refreshes all four; InputHelper calls
 * it once per game update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement
{
    /// <summary>
    /// Helper for tracking up to four different GamePads at a time.
    /// </summary>
    public class GamePads
    {
        #region Fields
        GamePadHelper[] gamePads = new GamePadHelper[]
        {
            new GamePadHelper(PlayerIndex.One),
            new GamePadHelper(PlayerIndex.Two),
            new GamePadHelper(PlayerIndex.Three),
            new GamePadHelper(PlayerIndex.Four),
        };
        #endregion


        #region Properties

        public GamePadHelper this[PlayerIndex player]
        {
            // The cast relies on PlayerIndex values 0 to 3 lining up with the array order above.
            get { return gamePads[(int)player]; }
        }

        #endregion


        #region Methods
        public void Update(Game game)
        {
            foreach (GamePadHelper gamePad in gamePads)
            {
                gamePad.Update(game);
            }
        }
        #endregion
    }
}
