// Stand-in for DOTween (DG.Tweening): the value tweeners, the DOTween entry points, settings and Transform shortcuts. Not DOTween's code; written from this game's callers.
using System;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    /// <summary>A float from a getter to an end value (also used for a colour's alpha).</summary>
    internal sealed class FloatTweener : Tweener
    {
        readonly Func<float> get;
        readonly Action<float> set;
        float start, end;

        internal FloatTweener(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            this.target = target; this.get = get; this.set = set; this.end = end; this.duration = duration;
        }

        internal override void Capture(bool from)
        {
            start = get();
            if (from) { float cur = start; start = end; end = cur; }
        }

        internal override void Apply(float x, int inc) => set(start + (end - start) * (x + inc));
        internal override float Distance() => Math.Abs(end - start);
    }

    /// <summary>A Vector3 property; mask bits 1/2/4 say which of x/y/z are tweened, the others are left as they are.</summary>
    internal sealed class VectorTweener : Tweener
    {
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        readonly int mask;
        readonly bool snap;
        float[] start;
        readonly float[] end;

        internal VectorTweener(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, int mask, float duration, bool snap)
        {
            this.target = target; this.get = get; this.set = set; this.end = V3.Arr(end);
            this.mask = mask; this.duration = duration; this.snap = snap;
        }

        bool On(int i) => (mask & (1 << i)) != 0;

        internal override void Capture(bool from)
        {
            start = V3.Arr(get());
            if (from)
                for (int i = 0; i < 3; i++)
                    if (On(i)) { float cur = start[i]; start[i] = end[i]; end[i] = cur; }
        }

        internal override void Apply(float x, int inc)
        {
            float[] v = mask == 7 ? new float[3] : V3.Arr(get());
            for (int i = 0; i < 3; i++)
            {
                if (!On(i)) continue;
                v[i] = start[i] + (end[i] - start[i]) * (x + inc);
                if (snap) v[i] = (float)Math.Round(v[i]);
            }
            set(V3.Make(v));
        }

        internal override float Distance()
        {
            float sum = 0;
            for (int i = 0; i < 3; i++) if (On(i)) sum += (end[i] - start[i]) * (end[i] - start[i]);
            return (float)Math.Sqrt(sum);
        }
    }

    /// <summary>Local rotation: Fast takes the short way to the given euler angles; AxisAdd modes add the euler amount to the start rotation.</summary>
    internal sealed class RotateTweener : Tweener
    {
        readonly Transform tr;
        readonly RotateMode mode;
        Vector3 amount;
        Quaternion startRot;
        float[] s, e;

        internal RotateTweener(Transform tr, Vector3 end, float duration, RotateMode mode)
        {
            target = tr; this.tr = tr; amount = end; this.duration = duration; this.mode = mode;
        }

        bool Adds => mode == RotateMode.LocalAxisAdd || mode == RotateMode.WorldAxisAdd;

        internal override void Capture(bool from)
        {
            if (Adds)
            {
                startRot = tr.localRotation;
                if (from) { startRot = Rot.Mul(startRot, Rot.Euler(V3.Arr(amount))); amount = V3.Scale(amount, -1); }
                return;
            }
            s = Rot.ToEuler(tr.localRotation);
            e = V3.Arr(amount);
            for (int i = 0; i < 3; i++)
                if (mode == RotateMode.Fast) e[i] = s[i] + Rot.DeltaAngle(s[i], e[i]);
            if (from) { float[] cur = s; s = e; e = cur; }
        }

        internal override void Apply(float x, int inc)
        {
            float f = x + inc;
            if (mode == RotateMode.LocalAxisAdd) tr.localRotation = Rot.Mul(startRot, Rot.Euler(V3.Arr(V3.Scale(amount, f))));
            else if (mode == RotateMode.WorldAxisAdd) tr.localRotation = Rot.Mul(Rot.Euler(V3.Arr(V3.Scale(amount, f))), startRot);
            else
            {
                float[] r = new float[3];
                for (int i = 0; i < 3; i++) r[i] = s[i] + (e[i] - s[i]) * f;
                tr.localRotation = Rot.Euler(r);
            }
        }

        internal override float Distance() => Adds ? V3.Len(amount) : V3.Len(V3.Sub(V3.Make(e), V3.Make(s)));
    }

    /// <summary>Local position along the current position followed by the given points (straight or Catmull-Rom), at even speed.</summary>
    internal sealed class PathTweener : Tweener
    {
        readonly Transform tr;
        readonly Vector3[] way;
        readonly PathType type;
        readonly int resolution;
        Vector3[] pts;
        float[] cum; // path length at each sample; sample k is at segment parameter k / per
        int per;

        internal PathTweener(Transform tr, Vector3[] way, float duration, PathType type, int resolution)
        {
            target = tr; this.tr = tr; this.way = way ?? new Vector3[0]; this.duration = duration;
            this.type = type; this.resolution = resolution;
        }

        internal override void Capture(bool from)
        {
            pts = new Vector3[way.Length + 1];
            pts[0] = tr.localPosition;
            Array.Copy(way, 0, pts, 1, way.Length);
            int n = pts.Length - 1;
            per = type == PathType.Linear ? 1 : Math.Max(1, resolution);
            cum = new float[n * per + 1];
            Vector3 prev = pts[0];
            for (int k = 1; k < cum.Length; k++)
            {
                Vector3 p = Point((k - 1) / per, (float)((k - 1) % per + 1) / per);
                cum[k] = cum[k - 1] + V3.Len(V3.Sub(p, prev));
                prev = p;
            }
        }

        Vector3 Point(int seg, float u)
        {
            Vector3 p1 = pts[seg], p2 = pts[seg + 1];
            if (type == PathType.Linear) return V3.Lerp(p1, p2, u);
            Vector3 p0 = pts[Math.Max(seg - 1, 0)], p3 = pts[Math.Min(seg + 2, pts.Length - 1)];
            float u2 = u * u, u3 = u2 * u;
            float[] r = new float[3];
            for (int i = 0; i < 3; i++)
            {
                float a = V3.Get(p0, i), b = V3.Get(p1, i), c = V3.Get(p2, i), d = V3.Get(p3, i);
                r[i] = 0.5f * (2 * b + (c - a) * u + (2 * a - 5 * b + 4 * c - d) * u2 + (3 * b - a - 3 * c + d) * u3);
            }
            return V3.Make(r);
        }

        Vector3 At(float x)
        {
            int n = pts.Length - 1;
            float total = cum[cum.Length - 1];
            if (n == 0 || total <= 0) return pts[n];
            float d = Math.Max(0, Math.Min(1, x)) * total;
            int k = 1;
            while (k < cum.Length - 1 && cum[k] < d) k++;
            float span = cum[k] - cum[k - 1];
            float g = (k - 1 + (span > 0 ? (d - cum[k - 1]) / span : 1)) / per;
            int seg = Math.Min((int)g, n - 1);
            return Point(seg, g - seg);
        }

        internal override void Apply(float x, int inc)
        {
            Vector3 p = At(x);
            if (inc != 0) p = V3.Add(p, V3.Scale(V3.Sub(pts[pts.Length - 1], pts[0]), inc));
            tr.localPosition = p;
        }

        internal override float Distance() => cum[cum.Length - 1];
    }

    /// <summary>Local position through random offsets around the start (fading if asked), ending back at the start.</summary>
    internal sealed class ShakeTweener : Tweener
    {
        readonly Transform tr;
        readonly Vector3[] offsets;
        readonly bool snap;
        Vector3 start;

        internal ShakeTweener(Transform tr, float duration, Vector3 strength, int vibrato, float randomness, bool snap, bool fadeOut)
        {
            target = tr; this.tr = tr; this.duration = duration; this.snap = snap;
            int n = Math.Max(2, (int)(vibrato * duration));
            offsets = new Vector3[n + 1];
            offsets[0] = offsets[n] = new Vector3(0, 0, 0);
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i < n; i++)
            {
                float k = fadeOut ? (float)(n - i) / n : 1;
                angle += 180 + UnityEngine.Random.Range(-randomness, randomness);
                double a = angle * Math.PI / 180;
                offsets[i] = new Vector3(strength.x * k * (float)Math.Cos(a), strength.y * k * (float)Math.Sin(a),
                    strength.z * k * UnityEngine.Random.Range(-1f, 1f));
            }
        }

        internal override void Capture(bool from) => start = tr.localPosition;

        internal override void Apply(float x, int inc)
        {
            int n = offsets.Length - 1;
            float g = Math.Max(0, Math.Min(1, x)) * n;
            int i = Math.Min((int)g, n - 1);
            float[] p = V3.Arr(V3.Add(start, V3.Lerp(offsets[i], offsets[i + 1], g - i)));
            if (snap) for (int j = 0; j < 3; j++) p[j] = (float)Math.Round(p[j]);
            tr.localPosition = V3.Make(p);
        }

        internal override float Distance()
        {
            float d = 0;
            for (int i = 1; i < offsets.Length; i++) d += V3.Len(V3.Sub(offsets[i], offsets[i - 1]));
            return d;
        }
    }

    /// <summary>Vector3 arithmetic on the fields only.</summary>
    internal static class V3
    {
        internal static float[] Arr(Vector3 v) => new[] { v.x, v.y, v.z };
        internal static Vector3 Make(float[] a) => new Vector3(a[0], a[1], a[2]);
        internal static float Get(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
        internal static Vector3 Add(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        internal static Vector3 Sub(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        internal static Vector3 Scale(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) => Add(a, Scale(Sub(b, a), t));
        internal static float Len(Vector3 a) => (float)Math.Sqrt(a.x * a.x + a.y * a.y + a.z * a.z);
    }

    /// <summary>Rotation helpers on the engine's quaternion math (euler angles in degrees).</summary>
    internal static class Rot
    {
        internal static Quaternion Euler(float[] e) => Quaternion.Euler(V3.Make(e));
        internal static Quaternion Mul(Quaternion a, Quaternion b) => a * b;
        internal static float[] ToEuler(Quaternion q) => V3.Arr(q.eulerAngles);

        /// <summary>Shortest signed angle from a to b, in (-180, 180].</summary>
        internal static float DeltaAngle(float a, float b)
        {
            float d = (b - a) % 360;
            if (d > 180) d -= 360;
            if (d <= -180) d += 360;
            return d;
        }
    }

    public class DOTween
    {
        public static Sequence Sequence() => new Sequence();
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false) => TweenManager.IsTweening(targetOrId, alsoCheckIfIsPlaying);
        /// <summary>Kills the standalone tweens whose target is targetOrId; given a Tween, kills that tween.</summary>
        public static int Kill(object targetOrId, bool complete = false) => TweenManager.Kill(targetOrId, complete);

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new FloatTweener(null, getter.Invoke, setter.Invoke, endValue, duration);

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration) =>
            new FloatTweener(null, () => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration);
    }

    public static class TweenExtensions
    {
        public static bool IsPlaying(this Tween t) => t != null && t.active && t.playing && !t.complete;
        public static T Play<T>(this T t) where T : Tween { if (t != null && t.active) t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.playing = false; return t; }
        public static void Kill(this Tween t, bool complete = false) => t?.DoKill(complete);
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1) => t?.DoRestart(includeDelay, changeDelayTo);
        public static void Complete(this Tween t) => t?.DoComplete(false);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease == Ease.Unset ? Ease.OutQuad : ease; return t; }
        /// <summary>
        /// DOTween ignores SetLoops once a tween has started, but this stub changes the loop count
        /// at any time. For a tween already placed in a sequence, the new count does not change the
        /// sequence's duration.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null) t.loops = loops < 0 ? -1 : Math.Max(1, loops); return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { if (t != null) t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null && !t.started) t.delay = delay; return t; }
        public static T SetSpeedBased<T>(this T t) where T : Tween { if (t != null && t.parent == null) t.speedBased = true; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        /// <summary>
        /// DOTween moves the target to the From value as soon as From is called. This stub only
        /// sets a flag, and the start and end values are read and swapped when the tween first
        /// runs. So while a delay is pending, the target keeps its current value.
        /// </summary>
        public static T From<T>(this T t) where T : Tweener { if (t != null && !t.started) t.isFrom = true; return t; }
        public static Sequence Append(this Sequence s, Tween t) { s?.Add(s.duration, t); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s?.Add(s.LastInsert, t); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s?.Add(atPosition, t); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s?.AddInterval(interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s?.AddCallback(s.duration, callback); return s; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Vec(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, int mask, float duration, bool snap = false) =>
            new VectorTweener(t, get, set, end, mask, duration, snap);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vec(target, () => target.localScale, v => target.localScale = v, endValue, 7, duration);
        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            Vec(target, () => target.localScale, v => target.localScale = v, new Vector3(0, endValue, 0), 2, duration);
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vec(target, () => target.position, v => target.position = v, endValue, 7, duration, snapping);
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Vec(target, () => target.position, v => target.position = v, new Vector3(endValue, 0, 0), 1, duration, snapping);
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Vec(target, () => target.position, v => target.position = v, new Vector3(0, endValue, 0), 2, duration, snapping);
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vec(target, () => target.localPosition, v => target.localPosition = v, endValue, 7, duration, snapping);
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Vec(target, () => target.localPosition, v => target.localPosition = v, new Vector3(endValue, 0, 0), 1, duration, snapping);
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Vec(target, () => target.localPosition, v => target.localPosition = v, new Vector3(0, endValue, 0), 2, duration, snapping);
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            new RotateTweener(target, endValue, duration, mode);
        /// <summary>
        /// This stub ignores pathMode and gizmoColor. In DOTween the path mode sets how the
        /// transform is oriented when a look-at is used, and the colour is used to draw the path
        /// gizmo in the editor.
        /// </summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            new PathTweener(target, (Vector3[])path?.Clone(), duration, pathType, resolution);
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            new ShakeTweener(target, duration, strength, vibrato, randomness, snapping, fadeOut);
        public static int DOKill(this Component target, bool complete = false) => TweenManager.Kill(target, complete);
    }
}
