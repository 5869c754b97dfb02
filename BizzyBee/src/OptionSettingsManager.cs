/*
 * Holds audio levels, vibration choice and per-player input modes. The constructor applies
 * defaults: both audio levels 0.7 and both players Normal.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

public class OptionSettingsManager
{
    public InputMode PlayerOneInputMode { get; set; }
    public InputMode PlayerTwoInputMode { get; set; }
    public float FxAudioLevel { get; set; }
    public float MusicAudioLevel { get; set; }
    public Boolean UseControllerVibration { get; set; }
    public enum InputMode { Normal, Southpaw }

    public OptionSettingsManager()
    {
        SetGameOptionsToDefaults();
    }
    /// <summary>
    /// The vibration flag is left alone, so a new instance has it false and a later call keeps its
    /// current value.
    /// </summary>
    public void SetGameOptionsToDefaults()
    {
        FxAudioLevel = 0.7f;
        MusicAudioLevel = 0.7f;
        PlayerOneInputMode = InputMode.Normal;
        PlayerTwoInputMode = InputMode.Normal;
    }
}
