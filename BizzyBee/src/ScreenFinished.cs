/*
 * A parameterless callback run when a screen's work completes, such as StartScreen's sign-in.
 */
using GameStateManagement;

namespace BizzyBee
{
    public delegate void ScreenFinished();

}
