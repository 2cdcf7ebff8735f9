/*
 * Plays the coloring game through a GameHost by taps, swipes and waits, then inspects the engine
 * objects and the host output. Each test starts the host on a fresh temporary folder, goes from an
 * island's play button into the Coloring scene, and keeps the enabled ColoringController. Tap
 * fails the test as soon as the host reports a tap as not taken or a path as not found. Until
 * polls in 0.1 s steps. Paint and FinishScreen are built from these two. Private fields such as
 * _currentScreen and _screens are read by name through Get, so renaming them breaks these tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Coloring.Animations;
using Coloring.Picnic;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Host.Build;

// Painting pictures, moving between screens, finishing a coloring,
// the tutorial hand and the scenery animations, played through the host as a player would.
public class ColoringTests
{
    private const string Ui = "Coloring/UI/";
    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets its own host.
    /// </summary>
    private readonly GameHost _host = new GameHost();
    private ColoringController _coloring;

    private void Open(string island)
    {
        _host.Start(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
        // For the shop island the pager is swiped first and given 0.4 s to settle before the play
        // button is tapped.
        if (island == "shop") { _host.Exec("swipe 1500 500"); _host.Wait(0.4f); }
        Tap($"Islands/{island}/PlayButton");
        Until(() => SceneManager.GetActiveScene().name == "Coloring", 3);
        _host.Wait(0.3f);
        // Only an enabled controller is taken, so the one that drives the loaded scene is chosen.
        _coloring = All<ColoringController>().First(c => c.enabled);
    }

    private void Tap(string path)
    {
        var before = _host.Output.Count;
        _host.Exec("tap " + path);
        // Only the output lines printed after this tap are checked, so failures from earlier
        // commands do not count here.
        Assert.DoesNotContain(_host.Output.Skip(before), l => l.EndsWith(": not taken") || l.Contains("not found"));
    }

    private void Until(Func<bool> done, float seconds)
    {
        // The wait stops as soon as the condition holds. For example, Until(done, 3) runs at most
        // thirty 0.1 s frames, and the assert then fails if the condition is still false.
        for (var t = 0f; !done() && t < seconds; t += 0.1f) _host.Wait(0.1f);
        Assert.True(done());
    }

    private ColoringScreenController Current => (ColoringScreenController)Get(_coloring, "_currentScreen");
    private static string PathOf(Component c) => Engine.PathOf(c.gameObject);
    /// <summary>
    /// The test reads whether this collider is enabled to tell whether the picture can be picked.
    /// </summary>
    private static Collider Pick(ColoringImageGroupController p) => ((Component)Get(p, "_pickButton")).GetComponent<Collider>();
    private GameObject Hand => _host.Find("Coloring/Tutorial/Hand");
    private static IEnumerable<T> All<T>() where T : Component => Engine.Roots().SelectMany(r => r.GetComponentsInChildren<T>());

    // Pick the picture, paint every stage with the colour and tap next to the end.
    private void Paint(ColoringImageGroupController picture, string colour = "Left/Palette/Red")
    {
        Tap(PathOf(Pick(picture)));
        _host.Wait(0.45f);
        while (true)
        {
            Tap(Ui + colour);
            _host.Wait(0.5f);
            // This is read before Next is tapped, because the tap moves the picture to its next
            // stage.
            var last = !picture.HasNextStage;
            Tap(Ui + "NextButton");
            _host.Wait(last ? 0.5f : 1f);
            if (last) return;
        }
    }

    // Every picture of the current screen, then next; on a screen that leads on, the win popup is closed.
    private void FinishScreen(bool last)
    {
        Current.AllObjects.ForEach(p => Paint(p));
        // Next can be tapped only once its collider is enabled again, up to 2 s after the last
        // picture.
        Until(() => _host.Find(Ui + "NextButton").GetComponent<Collider>().enabled, 2);
        Tap(Ui + "NextButton");
        if (last) return;
        Until(() => _host.Find("ProjectContext/PopupCamera(Clone)/PopupWin(Clone)") != null, 2);
        // The win popup is given time to open fully before its close button is tapped.
        _host.Wait(1.3f);
        Tap("ProjectContext/PopupCamera(Clone)/PopupWin(Clone)/Window/CloseButton");
    }

    [Fact]
    public void PaintedPictureKeepsItsColourAndCancelRestoresAnother()
    {
        Open("Picnic");
        var sun = Current.AllObjects.First(p => p.name == "Sun");
        var frog = Current.AllObjects.First(p => p.name == "Frog");
        var green = new Color(0.3f, 0.8f, 0.3f, 1);

        Paint(sun, "Right/Palette/Green");
        Assert.True(sun.IsGroupCompleteColoring);
        Assert.All(sun.MainImage.SpritesForColoring, s => Assert.Equal(green, s.color));
        Assert.False(_coloring.IsPaintingInProgress);
        Assert.True(Pick(frog).enabled);

        Tap(PathOf(Pick(frog)));
        var music = All<AudioSource>().Single(s => s.isPlaying && s.clip.name.StartsWith("music"));
        // _cachedVolume holds the music's volume from before the picture was picked, and the fade
        // is measured against it.
        var volume = (float)Get(music.GetComponent<SoundItemPoolObject>(), "_cachedVolume");
        Assert.InRange(music.volume, volume * 0.4f, volume * 0.95f);   // the music goes down to 0.2 over half a second
        _host.Wait(0.45f);
        // About half a second after the pick the fade has ended at 0.2 of that volume, compared to
        // two decimal places.
        Assert.Equal(volume * 0.2f, music.volume, 2);
        Tap(Ui + "Left/Palette/Red");
        Assert.Equal(new Color(0.9f, 0.2f, 0.2f, 1), frog.MainImage.SpritesForColoring[0].color);
        Tap(Ui + "CancelButton");
        _host.Wait(0.5f);
        // Cancel restores only the picture being painted; the finished sun keeps its green.
        Assert.All(frog.MainImage.SpritesForColoring, s => Assert.Equal(Color.grey, s.color));
        Assert.False(frog.IsGroupCompleteColoring);
        Assert.All(sun.MainImage.SpritesForColoring, s => Assert.Equal(green, s.color));
        Assert.True(_host.Find(Ui + "HomeButton").activeSelf);
        Assert.True(Pick(frog).enabled);

        // A second stage left unpainted when the picture is completed keeps its grey on a reset.
        var kite = Current.AllObjects.First(p => p.name == "Kite");
        Tap(PathOf(Pick(kite)));
        _host.Wait(0.45f);
        Tap(Ui + "Left/Palette/Red");
        _host.Wait(0.5f);
        Tap(Ui + "NextButton");
        _host.Wait(1f);
        // CompletePaint is called directly while the second stage is still unpainted, and Reset
        // follows.
        kite.CompletePaint();
        kite.Reset();
        Assert.All(kite.SecondaryImage.SpritesForColoring, s => Assert.Equal(Color.grey, s.color));
    }

    [Fact]
    public void FinishedScreenLeadsThroughTheWinPopupToTheNextScreen()
    {
        Open("Picnic");
        _coloring.enabled = false;   // toggled off and on, it still hears the win popup close
        _coloring.enabled = true;
        var screens = (List<ColoringScreenController>)Get(_coloring, "_screens");
        FinishScreen(false);
        // Waits up to 8 s until the second screen is current and every picture on it can be picked
        // again.
        Until(() => Current == screens[1] && Current.AllObjects.All(p => Pick(p).enabled), 8);
        // The finish-time event for the first screen must be sent exactly once.
        Assert.Single(_host.Output, l => l.Contains("Time_to_finish_L1_S1"));
        Assert.Contains(_host.Output, l => l.Contains("start_L1_S2"));
        Assert.DoesNotContain(_host.Output, l => l.StartsWith("[exception]") || l.StartsWith("[error]"));
    }

    [Fact]
    public void WholeColoringWithoutPopsEndsWithRecommendAndTheChooser()
    {
        Open("shop");
        var screens = (List<ColoringScreenController>)Get(_coloring, "_screens");
        for (var i = 0; i < screens.Count; i++)
        {
            FinishScreen(i == screens.Count - 1);
            // The lambda reads i while Until is still running inside the same pass of the loop, so
            // it waits for the screen after the one just finished.
            if (i + 1 < screens.Count) Until(() => Current == screens[i + 1] && Current.AllObjects.All(p => Pick(p).enabled), 10);
        }
        Until(() => _host.Find("ProjectContext/PopupCamera(Clone)/PopupRecomend(Clone)") != null, 13);
        // One full pass through every screen counts one completion for the shop coloring.
        Assert.Equal(1, _coloring.GameData.CompleteCounter(ColoringID.shop));
        Assert.DoesNotContain(_host.Output, l => l.Contains("baloon_pop"));
        Assert.Contains(_host.Output, l => l.Contains("finish_L2_S3"));

        _host.Wait(1f);
        Tap("ProjectContext/PopupCamera(Clone)/PopupRecomend(Clone)/Window/CloseButton");
        Until(() => SceneManager.GetActiveScene().name == "ColoringChoose", 3);
        _host.Wait(1.5f);
        _host.Exec("tap MainCamera");   // a touch dismisses the step bubble; the pager scrolls again once input is back
        Until(() => tk2dUIManager.Instance.InputEnabled, 5);
        Assert.True(All<SoftClosingScroll>().Single().IsScrollActive);
        Assert.DoesNotContain(_host.Output, l => l.StartsWith("[exception]") || l.StartsWith("[error]"));
    }

    [Fact]
    public void IdleShowsTheHandOverAnUnfinishedPictureAndATapHidesIt()
    {
        Open("Picnic");
        // After 9 s of idling the hand has not appeared yet; it is expected within the next 2 s.
        _host.Wait(9f);
        Assert.False(Hand.activeSelf);
        Until(() => Hand.activeSelf, 2);
        var under = Current.AllObjects.Where(p => !p.IsGroupCompleteColoring).Select(p => (Vector2)p.transform.position);
        // The hand's position is compared in 2D with the positions of the pictures that are still
        // uncolored.
        Assert.Contains((Vector2)Hand.transform.position, under);

        _host.Exec("tap MainCamera");   // a touch anywhere
        Assert.False(Hand.activeSelf);
    }

    [Fact]
    public void IdlePictureAnimatesAndStopsWhenPicked()
    {
        Open("Picnic");
        var sun = Current.AllObjects.First(p => p.name == "Sun");
        var lasers = _host.Find(PathOf(sun) + "/Lasers").transform;
        var angle = lasers.eulerAngles.z;
        _host.Wait(0.7f);
        // Before painting, the sun's lasers keep their angle.
        Assert.Equal(angle, lasers.eulerAngles.z);   // not yet painted: still

        Paint(sun);
        angle = lasers.eulerAngles.z;
        _host.Wait(0.7f);
        // Once the sun is painted, its lasers turn while it is idle.
        Assert.NotEqual(angle, lasers.eulerAngles.z);

        Tap(PathOf(Pick(sun)));
        angle = lasers.eulerAngles.z;
        _host.Wait(1.1f);
        // Picking the painted sun again stops the turning for as long as it stays picked.
        Assert.Equal(angle, lasers.eulerAngles.z);
    }

    [Fact]
    public void SceneryGroupsAndCatsEndTheirFadesInOneState()
    {
        Open("Picnic");
        // A group shown again while it fades out ends shown, and tells only that.
        var group = All<SpriteGroup>().First(g => g.gameObject.activeInHierarchy && (bool)Get(g, "_isShowed"));
        var events = new List<string>();
        group.OnHided += () => events.Add("hidden");
        group.OnShow += () => events.Add("shown");
        group.Hide();
        _host.Wait(0.5f);
        group.Show();
        _host.Wait(1.2f);
        Assert.Equal(new[] { "shown" }, events);
        // All sprites of the group end fully opaque.
        Assert.All((List<tk2dBaseSprite>)Get(group, "_sprites"), s => Assert.Equal(1f, s.color.a));

        // A cat that no longer blinks still fades out when hidden, and says when it is done.
        var cat = All<PicnicCatsCommonAnim>().First(c => c.gameObject.activeInHierarchy);
        cat.SetAnimationPlaying(false);
        var hidden = false;
        cat.Hide(() => hidden = true);
        _host.Wait(1.2f);
        Assert.True(hidden);
        Assert.DoesNotContain(_host.Output, l => l.StartsWith("[exception]") || l.StartsWith("[error]"));
    }
}
