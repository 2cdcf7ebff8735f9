using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using Zenject;

namespace Host
{
    // Plays Unity's part: starts the game, runs the frames at real pace and carries out typed commands.
    public class GameHost
    {
        private const float FramePeriod = 1f / 60f;
        private static Action<string> _sink;

        // Every line printed since Start (tests read it).
        public readonly List<string> Output = new List<string>();

        private readonly Stopwatch _clock = new Stopwatch();
        private double _lastFrame;
        private bool _quit;
        private bool _paused;

        public bool Quit => _quit || Engine.QuitRequested;

        // Starts the game as the device would: the project context and the first scene, then one frame.
        // The screen is 1920x1080 unless another size is given (e.g. 1024x768 for a 4:3 tablet).
        public void Start(string dataDir, int screenWidth = 1920, int screenHeight = 1080)
        {
            Engine.Reset();
            if (_sink != null) Engine.Printed -= _sink;
            _sink = Output.Add;
            Engine.Printed += _sink;

            Directory.CreateDirectory(dataDir);
            Application.persistentDataPath = dataDir;
            Resources.RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
            Screen.SetResolution(screenWidth, screenHeight, true);
            // COLORING_NETWORK=off: the device starts without a connection.
            Application.internetReachability = Environment.GetEnvironmentVariable("COLORING_NETWORK") == "off"
                ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;

            ProjectSetup.RegisterPrefabs();
            Popups.RegisterPrefabs();
            Colorings.RegisterPrefabs();

            // As in Unity, the first scene's context makes the project context when there is none yet.
            Engine.SceneBuilder = name =>
            {
                if (ProjectContext.Instance == null) ProjectSetup.BuildContext();
                if (name == nameof(LevelId.ColoringChoose)) ChooseScene.Build();
                else if (name == nameof(LevelId.Coloring)) ColoringScene.Build();
                else Engine.Print($"[error] no scene named {name}");
            };

            _clock.Restart();
            _lastFrame = 0;
            _paused = false;
            Engine.LoadSceneNow(nameof(LevelId.ColoringChoose));
            Frame();
        }

        public GameObject Find(string path) => Engine.FindPath(path);

        // One frame; its deltaTime is the real time since the previous one. None while the app is in the background.
        public void Frame()
        {
            if (_paused) return;
            var now = _clock.Elapsed.TotalSeconds;
            var dt = (float)Math.Max(now - _lastFrame, 0.0001);
            _lastFrame = now;
            Engine.RunFrame(dt);
        }

        // Frames at about 60 per second for the given real time (at least one); in the background only time passes.
        public void Wait(float seconds)
        {
            if (_paused) { Thread.Sleep(TimeSpan.FromSeconds(seconds)); return; }
            var end = _clock.Elapsed.TotalSeconds + seconds;
            do
            {
                var sleep = _lastFrame + FramePeriod - _clock.Elapsed.TotalSeconds;
                if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
                Frame();
            } while (_clock.Elapsed.TotalSeconds < end && !Engine.QuitRequested);
        }

        // One typed command; a few frames follow it so its effects show.
        public void Exec(string command)
        {
            var line = (command ?? "").Trim();
            if (line.Length == 0) return;
            Engine.Print("[host] > " + line);
            var space = line.IndexOf(' ');
            var verb = space < 0 ? line : line.Substring(0, space);
            var arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            var args = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (_paused && (verb == "tap" || verb == "swipe" || verb == "key" || verb == "type" || verb == "dialog"))
            {
                Engine.Print("[host] the app is in the background: `resume` first");
                return;
            }
            switch (verb)
            {
                case "tap": Tap(arg); break;
                case "swipe":
                    if (args.Length < 2) { Engine.Print("[host] usage: swipe <x1> <x2> [seconds]"); return; }
                    Swipe(Num(args[0]), Num(args[1]), args.Length > 2 ? Num(args[2]) : 0.15f);
                    break;
                case "key":
                    if (arg != "escape") { Engine.Print("[host] only `key escape` is known"); return; }
                    Input.SetKeyUp(KeyCode.Escape);
                    Frame();
                    break;
                case "type": TouchScreenKeyboard.HostType(arg); Frame(); break;
                case "dialog": MNPopup.HostPress(args.Length > 0 ? (int)Num(args[0]) : 0); Frame(); break;
                case "network":
                    Application.internetReachability = arg == "off"
                        ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                    Engine.Print("[host] network " + (arg == "off" ? "off" : "on"));
                    Frame();
                    break;
                case "pause":
                    if (_paused) return;
                    Engine.SendApplicationPause(true);
                    _paused = true;
                    return;
                case "resume":
                    if (!_paused) return;
                    // The time away is no frame's time: the next frame counts from now.
                    _paused = false;
                    _lastFrame = _clock.Elapsed.TotalSeconds;
                    Engine.SendApplicationPause(false);
                    Frame();
                    break;
                case "wait": Wait(args.Length > 0 ? Num(args[0]) : 1f); return;
                case "look": Look(arg); return;
                case "quit": _quit = true; return;
                default: Engine.Print("[host] unknown command: " + verb); return;
            }
            if (!Quit) Wait(0.1f);
        }

        private static float Num(string s) =>
            float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0f;

        // A touch (and mouse press) on the object for a frame, released the next frame; its tk2dUIItem takes the tap when
        // its collider is the one the touch reaches (see tk2dUIManager.HostHit).
        private void Tap(string path)
        {
            var go = Find(path);
            if (go == null) { Engine.Print("[host] not found: " + path); return; }
            var point = tk2dUIManager.Instance != null ? tk2dUIManager.Instance.HostScreenPoint(go) : new Vector2(Screen.width / 2f, Screen.height / 2f);
            Input.SetTouch(point, TouchPhase.Began);
            var item = go.GetComponent<tk2dUIItem>();
            if (item == null || !item.HostTap()) Engine.Print($"[host] tap {path}: not taken");
            Frame();
            Input.SetTouch(point, TouchPhase.Ended);
            Frame();
        }

        // A horizontal drag at mid height, at real pace.
        private void Swipe(float x1, float x2, float seconds)
        {
            var y = Screen.height / 2f;
            Input.SetTouch(new Vector2(x1, y), TouchPhase.Began);
            Frame();
            var start = _clock.Elapsed.TotalSeconds;
            float t;
            do
            {
                Thread.Sleep(TimeSpan.FromSeconds(FramePeriod));
                t = seconds <= 0 ? 1f : Mathf.Clamp01((float)((_clock.Elapsed.TotalSeconds - start) / seconds));
                Input.SetTouch(new Vector2(x1 + (x2 - x1) * t, y), TouchPhase.Moved);
                Frame();
            } while (t < 1f);
            Input.SetTouch(new Vector2(x2, y), TouchPhase.Ended);
            Frame();
        }

        // Prints the active objects under path (or under every root) with what can be seen of them.
        private void Look(string path)
        {
            if (path.Length > 0)
            {
                var go = Find(path);
                if (go == null) Engine.Print("[host] not found: " + path);
                else Describe(go.transform);
                return;
            }
            foreach (var root in Engine.Roots().ToList()) Describe(root.transform);
        }

        private static void Describe(Transform t)
        {
            var go = t.gameObject;
            if (!go.activeInHierarchy) return;
            var p = t.position;
            var s = t.localScale;
            var line = new StringBuilder($"[look] {Engine.PathOf(go)} pos({F(p.x)},{F(p.y)},{F(p.z)}) scale({F(s.x)},{F(s.y)})");
            var rz = t.eulerAngles.z;
            if (Math.Abs(rz) > 0.01f) line.Append(" rot " + F(rz));
            foreach (var c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    case tk2dBaseSprite sprite:
                        line.Append($" | sprite {sprite.CurrentSprite.name} {C(sprite.color)}");
                        break;
                    case TMP_Text text:
                        line.Append($" | text \"{text.text}\" a={F(text.color.a)}{(text.font != null ? " font " + text.font.name : "")}");
                        break;
                    case Collider col:
                        line.Append(" | collider " + (col.enabled ? "on" : "off"));
                        break;
                    case AudioSource audio when audio.clip != null:
                        line.Append($" | audio {audio.clip.name} vol={F(audio.volume)}{(audio.isPlaying ? " playing" : "")}");
                        break;
                    case Animator animator when animator.HostState.Length > 0:
                        line.Append(" | animator " + animator.HostState);
                        break;
                    case tk2dSpriteAnimator anim when anim.CurrentClipName != null:
                        line.Append($" | anim {anim.CurrentClipName}{(anim.Playing ? " playing" : "")}");
                        break;
                    case Behaviour b when !b.enabled:
                        line.Append($" | {b.GetType().Name} disabled");
                        break;
                }
            }
            Engine.Print(line.ToString());
            for (var i = 0; i < t.childCount; i++) Describe(t.GetChild(i));
        }

        private static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);
        private static string C(Color c) => $"rgba({F(c.r)},{F(c.g)},{F(c.b)},{F(c.a)})";
    }
}
