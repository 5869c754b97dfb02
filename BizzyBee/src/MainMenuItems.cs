/*
 * Identifies the main menu entries, from one- or two-player new games to exit.
 */
namespace BizzyBee
{
    public enum MainMenuItems
    {
        NewGameOnePlayer,
        NewGameTwoPlayer,
        Options,
        Help,
        Credits,
        Exit,
        PurchaseGame
    }
}
