/*
 * Enumerates the screens whose background music track can be chosen for playback.
 */
namespace BizzyBee
{
    public enum BackgroundMusicToPlay
    {
        StageScreen,
        StartScreen,
        MenuScreen,
        OptionsScreen,
        ChooseStage,
        CreditsScreen,
        HelpScreen

    }
}
