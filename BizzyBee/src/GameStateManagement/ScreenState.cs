using System;

namespace GameStateManagement
{
    /// <summary>
    /// Enum describes the screen transition state.
    /// </summary>
    public enum ScreenState { TransitionOn, Active, TransitionOff, Hidden }

}
