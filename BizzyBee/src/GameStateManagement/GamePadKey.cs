/*
 * Enumerates the gamepad keys known to game-state-management input handling.
 */
namespace GameStateManagement
{
    public enum GamePadKey { Start, Back, A, B, X, Y, Up, Down, Left, Right, H, M }

}
