// Stand-in for Unity's engine (UnityEngine): built-in components (Camera, Collider, AudioSource/AudioClip, Animator,
// Animation, ParticleSystem). Not Unity's code; written from this game's callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();
        public bool orthographic = true;
        public float orthographicSize = 5;
        public float depth;
        public int cullingMask = -1;

        internal override void Attached() => all.Add(this);
        internal override void Removed() => all.Remove(this);
        bool Usable => IsAlive && enabledFlag && go.activeInHierarchy && !go.IsAsset;

        public static Camera main => all.FirstOrDefault(c => c.Usable && c.go.tag == "MainCamera");
        /// <summary>
        /// Unlike Unity, whose pixelWidth and pixelHeight follow the camera's viewport rect, this
        /// stub always gives the full screen size.
        /// </summary>
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)Screen.width / Screen.height;

        // Orthographic projection centred on the camera's position (rotation ignored).
        float UnitsPerPixel => 2 * orthographicSize / Screen.height;
        /// <summary>
        /// The orthographic flag is never read, so a camera with orthographic set to false still
        /// maps points this flat way here, while Unity projects perspective cameras through their
        /// field of view.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { RawName = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };

        // Length from the RIFF header: data bytes / byte rate.
        internal static AudioClip FromWav(string file, string name)
        {
            using (var r = new BinaryReader(File.OpenRead(file)))
            {
                var clip = new AudioClip { RawName = name };
                r.BaseStream.Position = 12;
                int byteRate = 0, blockAlign = 0;
                long data = 0;
                while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
                {
                    var id = Encoding.ASCII.GetString(r.ReadBytes(4));
                    long size = r.ReadUInt32(), start = r.BaseStream.Position;
                    if (id == "fmt ")
                    {
                        r.ReadInt16();
                        clip.channels = r.ReadInt16();
                        clip.frequency = r.ReadInt32();
                        byteRate = r.ReadInt32();
                        blockAlign = r.ReadInt16();
                    }
                    else if (id == "data") data = Math.Min(size, r.BaseStream.Length - start);
                    r.BaseStream.Position = start + size + (size & 1);
                }
                clip.length = byteRate > 0 ? (float)data / byteRate : 0;
                clip.samples = blockAlign > 0 ? (int)(data / blockAlign) : 0;
                return clip;
            }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        internal static readonly HashSet<AudioSource> playing = new HashSet<AudioSource>();
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute;
        float position;
        bool paused;

        public float time { get => position; set => position = Math.Max(0, value); }
        public bool isPlaying => playing.Contains(this) && !paused && isActiveAndEnabled;
        string ClipName => clip ? clip.RawName : "(no clip)";

        /// <summary>
        /// No audio is produced in this stub: playback is only a printed line plus a position that
        /// AdvanceAll moves, and volume and mute are never read.
        /// </summary>
        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (!clip) return;
            position = 0;
            paused = false;
            playing.Add(this);
            Engine.Print($"[sound] play {ClipName}{(loop ? " (loop)" : "")}");
        }
        public void Pause() { if (playing.Contains(this) && !paused) { paused = true; Engine.Print($"[sound] pause {ClipName}"); } }
        public void UnPause() { if (playing.Contains(this) && paused) { paused = false; Engine.Print($"[sound] unpause {ClipName}"); } }
        public void Stop()
        {
            if (playing.Remove(this)) Engine.Print($"[sound] stop {ClipName}");
            paused = false;
            position = 0;
        }
        internal override void Removed() => playing.Remove(this);

        internal static void AdvanceAll(float dt)
        {
            foreach (var s in playing.ToArray())
            {
                if (!s.isActiveAndEnabled || !s.clip) { playing.Remove(s); s.paused = false; s.position = 0; continue; }
                if (s.paused) continue;
                s.position += dt * s.pitch;
                var len = s.clip.length;
                if (s.position < len) continue;
                if (s.loop && len > 0) s.position %= len;
                else { playing.Remove(s); s.position = 0; }
            }
        }
    }

    public class Animator : Behaviour
    {
        readonly SortedDictionary<string, object> parameters = new SortedDictionary<string, object>();
        /// <summary>
        /// Parameters are only recorded here, unlike Unity: no controller, states or transitions
        /// run, and a trigger stays set until the same name is overwritten.
        /// </summary>
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = "trigger";
        // Stand-in only: the recorded parameters (a trigger shows as name!), for the host's look.
        public string HostState => string.Join(" ", parameters.Select(p => p.Value as string == "trigger" ? $"{p.Key}!" : $"{p.Key}={p.Value}"));
    }

    public sealed class AnimationClip : Object
    {
        public float length = 1;
    }
    public sealed class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1;
        public float time { get; set; }
        public bool enabled { get; set; }
        public float length => clip ? clip.length : 0;
    }
    public sealed class Animation : Behaviour
    {
        public AnimationClip clip;
        [SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationState current;

        public void AddClip(AnimationClip c, string newName) => m_Clips.Add(c.RawName == newName ? c : new AnimationClip { RawName = newName, length = c.length });
        public AnimationState this[string name]
        {
            get
            {
                if (states.TryGetValue(name, out var s)) return s;
                var c = m_Clips.FirstOrDefault(x => x && x.RawName == name) ?? (clip && clip.RawName == name ? clip : null);
                return c == null ? null : states[name] = new AnimationState { name = name, clip = c };
            }
        }
        public bool Play() => clip && Play(clip.RawName);
        public bool Play(string name)
        {
            var s = this[name];
            if (s == null) return false;
            s.time = 0;
            s.enabled = true;
            current = s;
            return true;
        }
        public void Stop() { if (current != null) current.enabled = false; current = null; }
        /// <summary>
        /// State time never advances in this stub, so isPlaying stays true until Stop, whereas
        /// Unity ends a clip that plays once when it reaches its length.
        /// </summary>
        public bool isPlaying => current != null && isActiveAndEnabled;
    }

    public sealed class ParticleSystem : Component
    {
        [SerializeField] MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);
        bool playing;

        public bool isPlaying => playing && IsAlive && go.activeInHierarchy;
        /// <summary>
        /// Play and Stop only flip a flag here: no particles are emitted or simulated, unlike
        /// Unity.
        /// </summary>
        public void Play(bool withChildren = true) { foreach (var p in Family(withChildren)) p.playing = true; }
        public void Stop(bool withChildren = true) { foreach (var p in Family(withChildren)) p.playing = false; }
        IEnumerable<ParticleSystem> Family(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get => system.m_StartColor; set => system.m_StartColor = value; }
        }
        [Serializable]
        public struct MinMaxGradient
        {
            public Color colorMin, colorMax;
            public MinMaxGradient(Color color) { colorMin = colorMax = color; }
            public MinMaxGradient(Color min, Color max) { colorMin = min; colorMax = max; }
            public Color color { get => colorMax; set => colorMin = colorMax = value; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
