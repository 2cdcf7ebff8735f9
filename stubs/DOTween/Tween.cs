// Stand-in for DOTween (DG.Tweening): tweens, sequences, eases and the update loop. Not DOTween's code; written from this game's callers.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace DG.Tweening.Core { public delegate T DOGetter<out T>(); public delegate void DOSetter<in T>(T pNewValue); }

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // Members in DOTween's order, so stored int values mean the same ease.
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        /// <summary>
        /// DOTween's enum continues after InOutBounce with the Flash eases and its internal
        /// members. This stub has none of them, so stored values past InOutBounce have no matching
        /// member here.
        /// </summary>
        InBounce, OutBounce, InOutBounce
    }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    /// <summary>
    /// A tween or sequence. Time after the delay runs from 0 to duration × loops; each loop is rendered by
    /// the subclass. Standalone tweens are advanced by TweenManager each frame; nested ones by their sequence.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal Sequence parent;
        internal float duration, delay, elapsedDelay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool active = true, playing = true, started, startFired, complete, speedBased, isFrom;
        internal TweenCallback onStart, onComplete;

        internal Tween() { TweenManager.Add(this); }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        /// <summary>Captures start values (and works out a speed-based duration) the first time the tween runs.</summary>
        internal abstract void Startup();
        /// <summary>Shows loop k (0-based) at position p (0..duration) of that loop.</summary>
        internal abstract void Render(int k, float p, bool fire);
        /// <summary>Goes back to the start of the first loop without callbacks.</summary>
        internal abstract void Rewind();

        internal void Advance(float dt)
        {
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            Goto(elapsed + dt, true);
        }

        /// <summary>Moves to time t after the delay (forward for sequences); fires OnStart the first time and OnComplete at the end.</summary>
        internal void Goto(float t, bool fire)
        {
            if (!active) return;
            if (!started)
            {
                started = true;
                try { Startup(); } catch (Exception e) { Fail(e); }
                if (!active) return;
            }
            if (!startFired) { startFired = true; Call(onStart); if (!active) return; }
            bool done = loops >= 0 && t >= FullDuration;
            int k = 0;
            float p = duration;
            if (done) { t = FullDuration; k = loops - 1; }
            else if (duration > 0) { k = (int)(t / duration); p = t - k * duration; }
            elapsed = t;
            Render(k, p, fire);
            if (done && !complete && active)
            {
                complete = true;
                playing = false;
                Call(onComplete);
                if (parent == null && complete) active = false; // auto-kill, unless the callback restarted it
            }
        }

        /// <summary>Used by a sequence playing backwards: shows time t without callbacks.</summary>
        internal virtual void GoBack(float t)
        {
            complete = false;
            elapsed = t;
            int k = duration > 0 ? (int)(t / duration) : 0;
            if (loops > 0 && k >= loops) k = loops - 1;
            Render(k, t - k * duration, false);
        }

        internal void DoComplete(bool fire)
        {
            if (!active || complete || loops < 0 || parent != null) return;
            Goto(FullDuration, fire);
        }

        internal void DoKill(bool completeFirst)
        {
            if (!active) return;
            if (completeFirst) DoComplete(false);
            active = false;
            playing = false;
        }

        internal void DoRestart(bool includeDelay, float changeDelayTo)
        {
            if (!active || parent != null) return;
            if (changeDelayTo >= 0) delay = changeDelayTo;
            Rewind();
            elapsed = 0;
            complete = false;
            elapsedDelay = includeDelay ? 0 : delay;
            playing = true;
        }

        internal static void Call(TweenCallback cb)
        {
            if (cb != null) Engine.Safe(cb.Invoke);
        }

        /// <summary>A getter or setter threw: the exception is logged and the tween killed.</summary>
        internal void Fail(Exception e)
        {
            active = false;
            playing = false;
            Engine.Safe(() => ExceptionDispatchInfo.Capture(e).Throw());
        }
    }

    public abstract class Tweener : Tween
    {
        internal override void Startup()
        {
            Capture(isFrom);
            if (speedBased && parent == null) duration = duration > 0 ? Distance() / duration : 0;
        }

        internal override void Render(int k, float p, bool fire)
        {
            float pos = loopType == LoopType.Yoyo && k % 2 == 1 ? duration - p : p;
            float x = duration > 0 ? Eases.Eval(ease, pos / duration) : 1;
            int inc = loopType == LoopType.Incremental ? k : 0;
            try { Apply(x, inc); } catch (Exception e) { Fail(e); }
        }

        internal override void Rewind()
        {
            if (!started || !active) return;
            try { Apply(0, 0); } catch (Exception e) { Fail(e); }
        }

        /// <summary>Reads the start value; with from, the given end becomes the start and the current value the end.</summary>
        internal abstract void Capture(bool from);
        /// <summary>Sets the value for eased progress x, plus inc whole changes (Incremental loops).</summary>
        internal abstract void Apply(float x, int inc);
        /// <summary>Distance from start to end, for speed-based tweens.</summary>
        internal abstract float Distance();
    }

    /// <summary>Tweens and callbacks placed on a time line; its own loops and ease act on that time line.</summary>
    public sealed class Sequence : Tween
    {
        struct Item { public float at; public Tween tween; public TweenCallback callback; }

        readonly List<Item> items = new List<Item>();
        float lastInsert, pos = -1; // pos -1: before the start of the loop, so things placed at 0 are reached
        int loop;

        internal Sequence() { ease = Ease.Linear; }

        internal void Add(float at, Tween t)
        {
            if (t == null || !t.active || t.parent != null || t == this) return;
            TweenManager.Remove(t);
            t.parent = this;
            at += t.delay;
            t.delay = t.elapsedDelay = 0;
            t.speedBased = false;
            if (t.loops < 0) t.loops = 1;
            items.Add(new Item { at = at, tween = t });
            lastInsert = at;
            duration = Math.Max(duration, at + t.FullDuration);
        }

        internal void AddInterval(float interval) => duration += Math.Max(0, interval);
        internal void AddCallback(float at, TweenCallback cb) => items.Add(new Item { at = at, callback = cb });
        internal float LastInsert => lastInsert;

        internal override void Startup() { }

        internal override void Render(int k, float p, bool fire)
        {
            for (int j = loop + 1; j <= k && active; j++)
            {
                SeekInLoop(duration, fire);
                loop = j;
                if (loopType != LoopType.Yoyo) { Seek(0, false); pos = -1; }
                else if (j % 2 == 0) pos = -1;
            }
            if (active) SeekInLoop(p, fire);
        }

        internal override void Rewind()
        {
            if (started && pos > 0) Seek(0, false);
            pos = -1;
            loop = 0;
        }

        internal override void GoBack(float t)
        {
            Rewind();
            elapsed = 0;
            complete = false;
            if (t > 0) Goto(t, false);
        }

        void SeekInLoop(float p, bool fire)
        {
            float m = loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - p : p;
            if (ease != Ease.Linear && duration > 0) m = Eases.Eval(ease, m / duration) * duration;
            Seek(m, fire);
        }

        /// <summary>Moves the time line from pos to 'to': children in range are shown at their own time, callbacks passed going forward fire.</summary>
        void Seek(float to, bool fire)
        {
            float from = pos;
            pos = to;
            if (to >= from)
            {
                for (int i = 0; i < items.Count && active; i++)
                {
                    Item it = items[i];
                    if (it.tween == null) { if (fire && from < it.at && it.at <= to) Call(it.callback); continue; }
                    float end = it.at + it.tween.FullDuration;
                    if (to >= it.at && from < end && !TweenManager.Gone(it.tween))
                        it.tween.Goto(to >= end ? it.tween.FullDuration : to - it.at, fire);
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0 && active; i--)
                {
                    Item it = items[i];
                    if (it.tween == null || !it.tween.started || !it.tween.active || TweenManager.Gone(it.tween)) continue;
                    float end = it.at + it.tween.FullDuration;
                    if (from > it.at && to < end) it.tween.GoBack(Math.Max(0, to - it.at));
                }
            }
        }
    }

    /// <summary>Holds the standalone tweens and advances them on every engine frame.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.Updating += Tick;
            Engine.Resetting += () => tweens.Clear();
        }

        internal static void Add(Tween t) => tweens.Add(t);
        internal static void Remove(Tween t) => tweens.Remove(t);

        /// <summary>True when the tween's target is a destroyed engine object.</summary>
        internal static bool Gone(Tween t) => t.target is UnityEngine.Object o && o == null;

        static void Tick()
        {
            if (tweens.Count == 0) return;
            float dt = Time.deltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null) continue;
                if (Gone(t)) { t.active = false; t.playing = false; continue; }
                if (t.playing) t.Advance(dt);
            }
            tweens.RemoveAll(t => !t.active);
        }

        static bool Matches(Tween t, object targetOrId) =>
            t.active && t.parent == null && targetOrId != null && (ReferenceEquals(t, targetOrId) || ReferenceEquals(t.target, targetOrId));

        internal static int Kill(object targetOrId, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
                if (Matches(t, targetOrId)) { t.DoKill(complete); n++; }
            return n;
        }

        internal static bool IsTweening(object targetOrId, bool alsoPlaying)
        {
            foreach (Tween t in tweens)
                if (Matches(t, targetOrId) && !t.complete && (!alsoPlaying || t.playing)) return true;
            return false;
        }
    }

    /// <summary>The usual easing curves: x in 0..1 gives eased progress (0 at 0, 1 at 1).</summary>
    internal static class Eases
    {
        const float Back = 1.70158f, Pi = (float)Math.PI;

        internal static float Eval(Ease e, float x)
        {
            switch (e)
            {
                case Ease.Linear: return x;
                case Ease.InSine: return 1 - (float)Math.Cos(x * Pi / 2);
                case Ease.OutSine: return (float)Math.Sin(x * Pi / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Pi * x) - 1) / 2;
                case Ease.InQuad: return In(x, 2);
                case Ease.OutQuad: case Ease.Unset: return Out(x, 2);
                case Ease.InOutQuad: return InOut(x, 2);
                case Ease.InCubic: return In(x, 3);
                case Ease.OutCubic: return Out(x, 3);
                case Ease.InOutCubic: return InOut(x, 3);
                case Ease.InQuart: return In(x, 4);
                case Ease.OutQuart: return Out(x, 4);
                case Ease.InOutQuart: return InOut(x, 4);
                case Ease.InQuint: return In(x, 5);
                case Ease.OutQuint: return Out(x, 5);
                case Ease.InOutQuint: return InOut(x, 5);
                case Ease.InExpo: return x <= 0 ? 0 : Pow(2, 10 * x - 10);
                case Ease.OutExpo: return x >= 1 ? 1 : 1 - Pow(2, -10 * x);
                case Ease.InOutExpo:
                    if (x <= 0 || x >= 1) return x <= 0 ? 0 : 1;
                    return x < 0.5f ? Pow(2, 20 * x - 10) / 2 : (2 - Pow(2, -20 * x + 10)) / 2;
                case Ease.InCirc: return 1 - Sqrt(1 - x * x);
                case Ease.OutCirc: return Sqrt(1 - (x - 1) * (x - 1));
                case Ease.InOutCirc:
                    return x < 0.5f ? (1 - Sqrt(1 - 4 * x * x)) / 2 : (Sqrt(1 - (-2 * x + 2) * (-2 * x + 2)) + 1) / 2;
                case Ease.InBack: return (Back + 1) * x * x * x - Back * x * x;
                case Ease.OutBack: { float y = x - 1; return 1 + (Back + 1) * y * y * y + Back * y * y; }
                case Ease.InOutBack:
                {
                    const float c = Back * 1.525f;
                    return x < 0.5f
                        ? (2 * x) * (2 * x) * ((c + 1) * 2 * x - c) / 2
                        : ((2 * x - 2) * (2 * x - 2) * ((c + 1) * (2 * x - 2) + c) + 2) / 2;
                }
                case Ease.InElastic:
                    if (x <= 0 || x >= 1) return x <= 0 ? 0 : 1;
                    return -Pow(2, 10 * x - 10) * (float)Math.Sin((x * 10 - 10.75f) * (2 * Pi / 3));
                case Ease.OutElastic:
                    if (x <= 0 || x >= 1) return x <= 0 ? 0 : 1;
                    return Pow(2, -10 * x) * (float)Math.Sin((x * 10 - 0.75f) * (2 * Pi / 3)) + 1;
                case Ease.InOutElastic:
                {
                    if (x <= 0 || x >= 1) return x <= 0 ? 0 : 1;
                    float s = (float)Math.Sin((20 * x - 11.125f) * (2 * Pi / 4.5f));
                    return x < 0.5f ? -(Pow(2, 20 * x - 10) * s) / 2 : Pow(2, -20 * x + 10) * s / 2 + 1;
                }
                case Ease.InBounce: return 1 - OutBounce(1 - x);
                case Ease.OutBounce: return OutBounce(x);
                case Ease.InOutBounce: return x < 0.5f ? (1 - OutBounce(1 - 2 * x)) / 2 : (1 + OutBounce(2 * x - 1)) / 2;
                default: return x;
            }
        }

        static float In(float x, int n) => Pow(x, n);
        static float Out(float x, int n) => 1 - Pow(1 - x, n);
        static float InOut(float x, int n) => x < 0.5f ? Pow(2, n - 1) * Pow(x, n) : 1 - Pow(-2 * x + 2, n) / 2;
        static float Pow(float a, float b) => (float)Math.Pow(a, b);
        static float Sqrt(float a) => (float)Math.Sqrt(Math.Max(0, a));

        static float OutBounce(float x)
        {
            const float n = 7.5625f, d = 2.75f;
            if (x < 1 / d) return n * x * x;
            if (x < 2 / d) { x -= 1.5f / d; return n * x * x + 0.75f; }
            if (x < 2.5f / d) { x -= 2.25f / d; return n * x * x + 0.9375f; }
            x -= 2.625f / d;
            return n * x * x + 0.984375f;
        }
    }
}
