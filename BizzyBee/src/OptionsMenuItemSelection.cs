/*
 * Identifies each options-menu row: one per OptionsState setting, plus Exit.
 */
namespace BizzyBee
{
    public enum OptionsMenuItemSelection { PlayerOneInputMode, PlayerTwoInputMode, FXLevel, MusicLevel, Vibration, Exit }
}
