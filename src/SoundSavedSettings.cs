/*
 * Exposes the sound, music and voice on/off states, each read and written through its own
 * SerializedPrefsBool under a fixed key.
 */
using UnityEngine;

public class SoundSavedSettings
{
    private const string SoundsStatePrefsName = "IS_SOUNDS_ENABLED";
    private const string MusicStatePrefsName = "IS_MUSIC_ENABLED";
    private const string VoiceStatePrefsName = "IS_VOICE_ENABLED";

    private readonly SerializedPrefsBool soundsEnabledPrefs;
    private readonly SerializedPrefsBool musicEnabledPrefs;
    private readonly SerializedPrefsBool voiceEnabledPrefs;

    public bool SoundsEnabled
    {
        get => soundsEnabledPrefs.Value;
        set => soundsEnabledPrefs.Value = value;
    }

    public bool MusicEnabled
    {
        get => musicEnabledPrefs.Value;
        set => musicEnabledPrefs.Value = value;
    }

    public bool VoiceEnabled
    {
        get => voiceEnabledPrefs.Value;
        set => voiceEnabledPrefs.Value = value;
    }

    public SoundSavedSettings()
    {
        // Every group defaults to enabled when nothing has been stored under its key yet.
        soundsEnabledPrefs = new SerializedPrefsBool(SoundsStatePrefsName, true);
        musicEnabledPrefs = new SerializedPrefsBool(MusicStatePrefsName, true);
        voiceEnabledPrefs = new SerializedPrefsBool(VoiceStatePrefsName, true);
    }

}
