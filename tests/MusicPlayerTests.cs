/*
 * Builds a small scene by hand: a Zenject container with a piano and a guitar holder and a sample
 * player, a BaseMidiPlayer injected from that container, and a guitar button whose tk2dUIItem
 * sends PlayInstrument to its InstrumentButton. Every line the engine prints is stored with the
 * engine time of the frame. Played keeps only the "[sound] play" lines, so the tests can check
 * which clips played, in what order and how far apart. Songs are built as parts of measures, each
 * measure holding voices of (note, length) pairs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Games.Music;
using Games.Music.Config;
using Host;
using UnityEngine;
using Xunit;
using Zenject;
using static Host.Build;

// The music player, built as a caller builds it (container, holders, sample player, button).
public class MusicPlayerTests : IDisposable
{
    private readonly List<(float time, string line)> _lines = new List<(float, string)>();
    private BaseMidiPlayer _player;
    private InstrumentSamplePlayer _samples;
    private tk2dUIItem _guitarButton;

    public MusicPlayerTests()
    {
        Engine.Reset();
        Resources.RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        // Dispose unsubscribes this handler, so later tests do not add lines to this list.
        Engine.Printed += Record;
        using (Engine.DeferAwake())
        {
            Obj("UIManager").AddComponent<tk2dUIManager>();
            var sourcePrefab = Prefab("SampleSource");
            sourcePrefab.AddComponent<AudioSource>();
            var container = new DiContainer();
            container.Bind<InstrumentHolder>().FromInstance(Holder(Instruments.Piano, 1f, 1f));
            // The guitar holder's pitch 1.25 and volume 0.5 differ from the piano's, so the last
            // check of the autostart test can tell which holder was used.
            container.Bind<InstrumentHolder>().FromInstance(Holder(Instruments.Guitar, 1.25f, 0.5f));
            // The sample player is given the source prefab that holds an AudioSource.
            _samples = Add<InstrumentSamplePlayer>(Obj("Samples"), ("_audioSourcePrefab", sourcePrefab.transform));
            container.Bind<InstrumentSamplePlayer>().FromInstance(_samples);
            _player = Obj("Player").AddComponent<BaseMidiPlayer>();
            container.Inject(_player);
            // The button comes into the scene by Unity's serialization, as an editor-placed object does.
            var button = Prefab("GuitarButton");
            Add<InstrumentButton>(button, ("manualPlayer", _player), ("instrumentName", Instruments.Guitar));
            Add<tk2dUIItem>(button, ("sendMessageTarget", button), ("SendMessageOnClickMethodName", "PlayInstrument"));
            _guitarButton = UnityEngine.Object.Instantiate(button).GetComponent<tk2dUIItem>();
        }
        // A short run of frames lets the new scene start before a test prepares a song.
        RunFor(0.05);
    }

    public void Dispose() => Engine.Printed -= Record;

    private void Record(string line) => _lines.Add((Time.time, line));

    private static InstrumentHolder Holder(Instruments name, float pitch, float volume) =>
        Add<InstrumentHolder>(Obj(name.ToString()), ("instrumentName", name), ("pitch", pitch), ("volume", volume),
            ("instrumentNotes", new[] { "C4", "E4", "G4" }.Select(n => AudioClip.Create(n, 4410, 1, 44100, false)).ToList()));

    private static SoundMeasure Measure(params (string name, float length)[][] voices) => new SoundMeasure
    {
        division = 1,
        Voices = voices.Select(v => new SoundVoice { Notes = v.Select(n => new SoundNote { Name = n.name, Lenght = n.length }).ToList() }).ToList()
    };

    private static SoundConfig Song(float tempo, params SoundMeasure[] measures) =>
        new SoundConfig { soundTempo = tempo, Parts = { new SoundPart { Measures = measures.ToList() } } };

    /// <summary>
    /// Single fails the test if the clip played more than once or not at all.
    /// </summary>
    private static float TimeOf(List<(float time, string clip)> played, string clip) => played.Single(p => p.clip == clip).time;

    // Frames at real pace: the player counts both engine time and the clock.
    private static void RunFor(double seconds)
    {
        var clock = Stopwatch.StartNew();
        var last = 0.0;
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            // Each frame advances the engine by the real time measured since the last frame, so
            // engine time and the clock stay close.
            Thread.Sleep(15);
            var now = clock.Elapsed.TotalSeconds;
            Engine.RunFrame((float)(now - last));
            last = now;
        }
    }

    private List<(float time, string clip)> Played() =>
        _lines.Where(l => l.line.StartsWith("[sound] play ")).Select(l => (l.time, l.line.Substring(13))).ToList();

    [Fact]
    public void AutostartPlaysMeasuresInOrderOnTheChosenInstrument()
    {
        // At tempo 120 a length of 1 is half a second; the second voice (E4 and a rest) lasts a whole second.
        _player.PrepearePlayer(Song(120, Measure(new[] { ("C4", 1f) }, new[] { ("E4", 1f), ("", 1f) }),
                                         Measure(new[] { ("G4", 1f) })), Instruments.Guitar, true);
        // By the comment above, G4 is due about 1 s after the start, so 1.6 s covers it.
        RunFor(1.6);

        var played = Played();
        Assert.Equal(new[] { "C4", "E4", "G4" }, played.Select(p => p.clip));
        // The expected gap is 1 s; the range allows for uneven frame times.
        Assert.InRange(played[2].time - played[0].time, 0.9f, 1.5f);   // the next measure waits for the longest voice
        Assert.DoesNotContain(_lines, l => l.line.Contains("NOT FOUND") || l.line.StartsWith("[exception]"));
        // Every source that has received a clip was set to the guitar holder's pitch and volume.
        Assert.All(_samples.GetComponentsInChildren<AudioSource>(true).Where(s => s.clip != null),
            s => Assert.Equal((1.25f, 0.5f), (s.pitch, s.volume)));
    }

    [Fact]
    public void TimedPlayAdvancesOnlyForItsTimeAndHoldsItsPlace()
    {
        // At tempo 300 a length of 1 is 0.2 s: C4 0.2 s, E4 0.6 s, then G4; each tap allows 0.5 s.
        _player.PrepearePlayer(Song(300, Measure(new[] { ("C4", 1f), ("E4", 3f), ("G4", 1f) })), Instruments.Guitar);
        RunFor(0.3);
        // Without autostart, preparing the song plays nothing.
        Assert.Empty(Played());

        Assert.True(_guitarButton.HostTap());
        // Within its 0.5 s, the first tap covers C4 (0 to 0.2 s) and the start of E4. G4 is due at
        // 0.8 s, so it does not play even though 1 s of frames run.
        RunFor(1.0);
        Assert.Equal(new[] { "C4", "E4" }, Played().Select(p => p.clip));

        Assert.True(_guitarButton.HostTap());   // 0.3 s of E4 remain, then G4
        // E4's remaining 0.3 s and then G4 fit inside the second tap's 0.5 s.
        RunFor(0.8);
        Assert.Equal(new[] { "C4", "E4", "G4" }, Played().Select(p => p.clip));
        Assert.DoesNotContain(_lines, l => l.line.StartsWith("[exception]") || l.line.StartsWith("[error]"));
    }

    [Fact]
    public void PlayAfterManualPrepareStartsAndPartsKeepTheirOwnMeasures()
    {
        // Tempo 120: C4 lasts a second, then E4; the second part's short G4 must not end the first part's measure.
        var song = Song(120, Measure(new[] { ("C4", 2f) }), Measure(new[] { ("E4", 1f) }));
        // At tempo 120 this G4 lasts 0.1 s. It sits in a part of its own, beside the first part's
        // measures.
        song.Parts.Add(new SoundPart { Measures = { Measure(new[] { ("G4", 0.2f) }) } });
        _player.PrepearePlayer(song, Instruments.Guitar);
        RunFor(0.2);
        // A song prepared without autostart waits for Play.
        Assert.Empty(Played());

        _player.Play();
        RunFor(1.3);
        var played = Played();
        // The clips are sorted before comparing, because the two parts play side by side and their
        // order across parts is not fixed.
        Assert.Equal(new[] { "C4", "E4", "G4" }, played.Select(p => p.clip).OrderBy(c => c));
        // C4's length of 2 lasts 1 s at tempo 120, so E4 should start about a second after it.
        Assert.InRange(TimeOf(played, "E4") - TimeOf(played, "C4"), 0.9f, 1.2f);
    }
}
