/*
 * Drives the settings popup through a game host by object path. Switching music off must zero the
 * menu music's volume and store 0 under IS_MUSIC_ENABLED. Picking Russian must relabel an island
 * and store its code, and a second host on the same data directory must start with both choices. A
 * second test stops pooled music with a fade, stops it again at once, and replays the track until
 * the pool reactivates that same source.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using Xunit;

// The settings popup's music switch and language choice, kept for the next start; a pooled
// sound's fading stop.
public class SettingsTests
{
    private const string Settings = "ProjectContext/PopupCamera(Clone)/PopupSettings(Clone)";

    /// <summary>
    /// Picks the one playing menu-music source; Single throws when none or more than one match, so
    /// music that stops outright fails the calling check rather than reading as silence.
    /// </summary>
    private static AudioSource Music(GameHost host) =>
        host.Find("ProjectContext/SoundManager").GetComponentsInChildren<AudioSource>()
            .Single(s => s.isPlaying && s.clip.name.StartsWith("music_menu"));

    [Fact]
    public void MusicSwitchSilencesMusicAndLanguageChangesLabels()
    {
        // The directory is kept so the restarted host below reads the same saved data.
        var dataDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        var host = new GameHost();
        host.Start(dataDir);
        host.Exec("tap UI/SettingsButton");
        host.Wait(0.8f);
        Assert.True(Music(host).volume > 0);

        host.Exec($"tap {Settings}/MusicButton");
        Assert.Equal(0f, Music(host).volume);
        Assert.True(host.Find($"{Settings}/MusicButton/Off").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("IS_MUSIC_ENABLED", 1));

        var label = host.Find("Islands/Picnic/Label").GetComponent<TextMeshPro>();
        Assert.NotEqual("Пикник", label.text);
        host.Exec($"tap {Settings}/LanguageButton");
        host.Wait(1.3f);
        host.Exec("tap ProjectContext/PopupCamera(Clone)/PopupChooseLanguage(Clone)/Window/Languages/ru");
        Assert.Equal("Пикник", label.text);
        Assert.Equal("ru", PlayerPrefs.GetString("LocaliztionCode"));

        PlayerPrefs.Save();   // as the app does when it ends; the next start keeps both choices
        host = new GameHost();
        host.Start(dataDir);
        Assert.Equal(0f, Music(host).volume);
        Assert.Equal("Пикник", host.Find("Islands/Picnic/Label").GetComponent<TextMeshPro>().text);
        Assert.DoesNotContain(host.Output, l => l.StartsWith("[exception]") || l.StartsWith("[error]"));
    }

    [Fact]
    public void SoundReleasedDuringAFadingStopKeepsPlayingForItsNextUse()
    {
        var host = new GameHost();
        host.Start(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
        var music = Music(host);
        var track = music.clip.name;
        SoundManager.StopSound(SoundKeyType.tag, SoundManager.MusicTag, 1f);   // fades out over a second
        host.Wait(0.2f);
        SoundManager.StopSound(SoundKeyType.tag, SoundManager.MusicTag, -1f);  // then stops at once and is released
        // The cap of 50 calls ends the loop even if the pool never hands this source back, so the
        // assertions below fail instead of the test hanging.
        for (var i = 0; i < 50 && !music.gameObject.activeSelf; i++) SoundManager.PlayMusic(track);   // until the pool hands it out again
        host.Wait(1.2f);
        Assert.True(music.gameObject.activeSelf);
        Assert.True(music.isPlaying);
        Assert.Equal(track, music.clip.name);
    }
}
