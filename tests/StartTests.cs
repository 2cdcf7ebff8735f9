/*
 * Starts a game host on a fresh temporary data directory and checks the first scene: the chooser
 * is active, look lists the Picnic play button, menu music plays, and no exception or error lines
 * were printed. The second test taps that play button, waits for the Coloring scene, and reads
 * private fields through Build.Get to reach the first screen's pictures and their pick buttons,
 * then taps the first to start painting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game starts on the chooser, and play on an island opens its coloring.
public class StartTests
{
    private static string NewDataDir() => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    /// <summary>
    /// Returns the first enabled component of type T found under any scene root, or null when there
    /// is none; disabled copies are skipped.
    /// </summary>
    private static T FindEnabled<T>() where T : Behaviour =>
        Engine.Roots().SelectMany(r => r.GetComponentsInChildren<T>()).FirstOrDefault(c => c.enabled);

    [Fact]
    public void StartShowsTheChooserWithItsMusic()
    {
        var host = new GameHost();
        host.Start(NewDataDir());
        host.Exec("look");

        Assert.Equal("ColoringChoose", SceneManager.GetActiveScene().name);
        Assert.Contains("[look] Islands/Picnic/PlayButton", string.Join("\n", host.Output));
        Assert.Contains(Engine.Roots().SelectMany(r => r.GetComponentsInChildren<AudioSource>()),
            s => s.isPlaying && s.clip.name.StartsWith("music_menu"));
        Assert.DoesNotContain(host.Output, l => l.StartsWith("[exception]") || l.StartsWith("[error]"));
    }

    [Fact]
    public void PlayOnPicnicOpensItsFirstScreenWithPickablePictures()
    {
        var host = new GameHost();
        host.Start(NewDataDir());
        host.Exec("tap Islands/Picnic/PlayButton");
        host.Wait(1.5f);

        Assert.Equal("Coloring", SceneManager.GetActiveScene().name);
        var controller = FindEnabled<ColoringController>();
        var screen1 = ((List<ColoringScreenController>)Build.Get(controller, "_screens"))[0];
        var pictures = screen1.AllObjects;
        Assert.NotEmpty(pictures);
        Assert.All(pictures, p => Assert.True(p.gameObject.activeInHierarchy));
        var pickButtons = pictures.Select(p => (ColoringPickGroupButton)Build.Get(p, "_pickButton")).ToList();
        Assert.All(pickButtons, b => Assert.True(b.GetComponent<Collider>().enabled));

        // HostTap must report the tap as taken by the first picture's pick button.
        Assert.True(pickButtons[0].GetComponent<tk2dUIItem>().HostTap());
        host.Wait(0.2f);
        Assert.True(controller.IsPaintingInProgress);
        Assert.DoesNotContain(host.Output, l => l.StartsWith("[exception]") || l.StartsWith("[error]"));
    }
}
