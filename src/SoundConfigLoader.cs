/*
 * Reads the list of sound entries from the SoundsConfig resource through FileManager.
 */
using System.Collections.Generic;

public static class SoundConfigLoader
{
    public static List<SoundItem> LoadSoundConfig()
        => FileManager.LoadConfigFromResources<List<SoundItem>>("SoundsConfig", true);
}
