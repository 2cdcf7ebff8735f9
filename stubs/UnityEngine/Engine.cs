// Stand-in for Unity's engine (UnityEngine): the player loop, script lifecycle messages, Destroy, scenes, and the
// stand-in-only Engine API the host and the other stand-ins drive it with. Not Unity's code; written from this game's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // ---- output ----
        public static TextWriter Out = Console.Out;
        public static event Action<string> Printed;
        static readonly object printLock = new object();
        public static void Print(string line)
        {
            lock (printLock)
            {
                Out.WriteLine(line);
                Printed?.Invoke(line);
            }
        }

        public static event Action Resetting;
        public static event Action Updating;
        public static Action<string> SceneBuilder;
        public static bool QuitRequested;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        static readonly List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();
        static readonly HashSet<GameObject> deferred = new HashSet<GameObject>();
        static int deferDepth;
        internal static string pendingScene;
        internal static bool inFrame, inEndOfFrame;

        internal static void Register(GameObject go) => objects.Add(go);
        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && !g.constructing).ToArray();

        // ---- reset ----
        public static void Reset()
        {
            // As when Unity quits, enabled behaviours get OnDisable first: handlers they added to static events go with them.
            foreach (var mb in behaviours.ToArray()) if (mb.onEnabled && mb.IsAlive) { mb.onEnabled = false; Call(mb, "OnDisable"); }
            // Unlike Unity's quit sequence, no OnApplicationQuit or OnDestroy is sent here:
            // objects and components are only marked destroyed.
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            objects.Clear();
            behaviours.Clear();
            pendingStarts.Clear();
            pendingDestroys.Clear();
            deferred.Clear();
            deferDepth = 0;
            pendingScene = null;
            inFrame = inEndOfFrame = false;
            QuitRequested = false;
            Scheduler.Reset();
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.Save();   // the run that ends keeps its prefs, as when Unity quits
            PlayerPrefs.Reset();
            Application.Reset();
            Screen.Reset();
            TouchScreenKeyboard.Reset();
            Camera.all.Clear();
            AudioSource.playing.Clear();
            Random.InitState(Environment.TickCount);
            SceneManager.Reset();
            Raise(Resetting);
        }

        static void Raise(Action handlers)
        {
            if (handlers == null) return;
            foreach (Action h in handlers.GetInvocationList()) Safe(h);
        }

        // ---- the frame ----
        public static void RunFrame(float deltaTime)
        {
            inFrame = true;
            try
            {
                Time.Advance(deltaTime);
                Input.BeginFrame();
                AudioSource.AdvanceAll(Time.unscaledDeltaTime);
                RunStarts();
                // Only Update and LateUpdate are sent each frame: this stub has no FixedUpdate,
                // physics or rendering step, unlike Unity's player loop.
                foreach (var mb in behaviours.ToArray()) if (mb.onEnabled && mb.started && mb.IsAlive) Call(mb, "Update");
                Scheduler.RunDue();
                Raise(Updating);
                foreach (var mb in behaviours.ToArray()) if (mb.onEnabled && mb.started && mb.IsAlive) Call(mb, "LateUpdate");
                inEndOfFrame = true;
                Scheduler.RunEndOfFrame();
                inEndOfFrame = false;
                RunDestroys();
                if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadSceneNow(s); }
            }
            finally
            {
                Input.EndFrame();
                inFrame = inEndOfFrame = false;
                objects.RemoveAll(g => g.destroyed);
                behaviours.RemoveAll(b => !b.IsAlive);
                Scheduler.Compact();
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 100 && pendingStarts.Count > 0; pass++)
            {
                var list = pendingStarts;
                pendingStarts = new List<MonoBehaviour>();
                foreach (var mb in list)
                {
                    mb.startQueued = false;
                    if (!mb.IsAlive || mb.started || !mb.onEnabled) continue;
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e && mb.IsAlive && mb.go.LifeActive) mb.StartCoroutine(e);
                }
            }
        }

        // ---- lifecycle ----
        public static IDisposable DeferAwake() { deferDepth++; return new DeferScope(); }
        sealed class DeferScope : IDisposable
        {
            bool done;
            public void Dispose()
            {
                if (done) return;
                done = true;
                if (--deferDepth > 0) return;
                while (deferred.Count > 0)
                {
                    var list = deferred.OrderBy(g => g.id).ToList();
                    deferred.Clear();
                    foreach (var g in list) if (!g.destroyed) SyncObject(g);
                }
            }
        }

        public static void MarkAsset(GameObject go) { go.asset = true; SyncTree(go); }

        internal static void SyncTree(GameObject g)
        {
            SyncObject(g);
            foreach (var k in g.tr.kids.ToArray()) if (!k.go.destroyed && k.par == g.tr) SyncTree(k.go);
        }
        internal static void SyncObject(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed && mb.go == g) SyncBehaviour(mb);
        }
        // Brings one behaviour's Awake/OnEnable/OnDisable state in line with its object's and its own state.
        internal static void SyncBehaviour(MonoBehaviour mb)
        {
            var g = mb.go;
            if (g == null || mb.destroyed) return;
            if (!g.LifeActive || mb.dying)
            {
                if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
                // Deactivation (not disabling) ends coroutines and pending Invokes, as in Unity.
                foreach (var c in mb.routines.ToArray()) c.Stop();
                Scheduler.CancelInvoke(mb, null);
                return;
            }
            if (deferDepth > 0 && (!mb.awoken || (mb.enabledFlag && !mb.onEnabled))) { deferred.Add(g); return; }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.destroyed || mb.dying || !g.LifeActive) return;
            }
            if (mb.enabledFlag && !mb.onEnabled)
            {
                mb.onEnabled = true;
                if (!mb.started && !mb.startQueued) { mb.startQueued = true; pendingStarts.Add(mb); }
                Call(mb, "OnEnable");
            }
            else if (!mb.enabledFlag && mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
        }

        public static void SendApplicationPause(bool paused)
        {
            if (paused) PlayerPrefs.Save();   // as Unity does when the app goes to the background
            foreach (var mb in behaviours.ToArray())
                if (mb.IsAlive && mb.awoken && !mb.go.IsAsset) Call(mb, "OnApplicationPause", paused);
        }

        // ---- messages by reflection ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        // The most derived method of that name and parameter count, of any visibility, declared by the script's classes.
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name, parameters), out var m)) return m;
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == parameters);
                return methods[(type, name, parameters)] = m;
            }
        }
        internal static object Call(Object target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name, args.Length);
            return m == null ? null : Invoke(target, m, args);
        }
        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (Exception e) { LogException(e); return null; }
        }

        public static void Safe(Action a)
        {
            try { a(); }
            catch (Exception e) { LogException(e); }
        }
        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            var frame = e.StackTrace?.Split('\n').Select(s => s.Trim()).FirstOrDefault(s => s.Length > 0);
            Print($"[exception] {e.GetType().Name}: {e.Message}".Replace('\n', ' ').Replace("\r", "") + (frame != null ? $" ({frame})" : ""));
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj, float t) => pendingDestroys.Add((obj, Time.timeD + Math.Max(0, t)));
        static void RunDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                var due = pendingDestroys.Where(d => d.due <= Time.timeD).ToList();
                if (due.Count == 0) return;
                pendingDestroys.RemoveAll(d => d.due <= Time.timeD);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case null: return;
                case GameObject g:
                    if (g.destroyed) return;
                    if (g.IsAsset && !g.constructing) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
                    var tree = new List<GameObject>();
                    void Walk(GameObject x) { tree.Add(x); foreach (var k in x.tr.kids) Walk(k.go); }
                    Walk(g);
                    foreach (var x in tree) x.dying = true;
                    SyncTree(g);
                    foreach (var x in tree)
                        foreach (var mb in x.comps.OfType<MonoBehaviour>().ToArray())
                            if (mb.awoken && !mb.destroyed) { mb.awoken = false; Call(mb, "OnDestroy"); }
                    g.tr.par?.kids.Remove(g.tr);
                    foreach (var x in tree) { x.destroyed = true; foreach (var c in x.comps) Kill(c); }
                    return;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    return;
                case Component c:
                    if (c.destroyed || c.go == null) return;
                    if (c is MonoBehaviour b)
                    {
                        b.dying = true;
                        SyncBehaviour(b);
                        if (b.awoken) { b.awoken = false; Call(b, "OnDestroy"); }
                    }
                    c.go.comps.Remove(c);
                    Kill(c);
                    return;
                default:
                    obj.destroyed = true;
                    return;
            }
        }
        static void Kill(Component c)
        {
            if (c.destroyed) return;
            c.destroyed = true;
            c.Removed();
            if (c is MonoBehaviour mb) { foreach (var r in mb.routines.ToArray()) r.Stop(); Scheduler.CancelInvoke(mb, null); }
        }

        // ---- scenes ----
        public static void LoadSceneNow(string name)
        {
            foreach (var root in Roots().Where(g => !g.ddol).ToArray()) DestroyNow(root);
            SceneManager.activeScene = name;
            // Scene contents come only from the SceneBuilder callback, not from scene files as in
            // Unity; with no builder set, the loaded scene keeps just the objects that were not
            // destroyed above.
            SceneBuilder?.Invoke(name);
            Print($"[scene] loaded {name}");
            SceneManager.RaiseLoaded(new Scene(name));
        }

        public static IEnumerable<GameObject> Roots() => Live().Where(g => g.tr.par == null && !g.asset);

        // By names joined with '/', inactive objects included; where names repeat, an active match wins.
        public static GameObject FindPath(string path)
        {
            var parts = path.Trim('/').Split('/');
            var found = new List<GameObject>();
            void Descend(Transform t, int i)
            {
                if (i == parts.Length) { found.Add(t.go); return; }
                foreach (var k in t.kids) if (k.go.RawName == parts[i]) Descend(k, i + 1);
            }
            foreach (var root in Roots())
                if (root.RawName == parts[0]) Descend(root.tr, 1);
            return found.Find(g => g.activeInHierarchy) ?? (found.Count > 0 ? found[0] : null);
        }
        public static string PathOf(GameObject go)
        {
            if (go is null) return "";
            var names = new List<string>();
            for (var t = go.tr; t != null; t = t.par) names.Insert(0, t.go.RawName);
            return string.Join("/", names);
        }
    }

    // ---- coroutines and Invoke ----
    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, running;
        internal enum Wait { Frame, Seconds, EndOfFrame, Routine }
        internal Wait wait;
        internal int resumeFrame;
        internal double resumeTime;
        readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            this.owner = owner; this.root = root; this.methodName = methodName;
            stack.Push(root);
        }

        internal void Step()
        {
            if (done || running) return;
            running = true;
            try
            {
                while (true)
                {
                    var top = stack.Peek();
                    bool moved;
                    try { moved = top.MoveNext(); }
                    catch (Exception e) { Engine.LogException(e); Stop(); return; }
                    if (done) return;
                    if (!moved)
                    {
                        stack.Pop();
                        if (stack.Count == 0) { Finish(); return; }
                        continue;
                    }
                    switch (top.Current)
                    {
                        case WaitForSeconds w:
                            wait = Wait.Seconds; resumeFrame = Time.frameCount + 1; resumeTime = Time.timeD + w.seconds; return;
                        case WaitForEndOfFrame _:
                            wait = Wait.EndOfFrame; resumeFrame = Engine.inFrame && !Engine.inEndOfFrame ? Time.frameCount : Time.frameCount + 1; return;
                        case Coroutine c:
                            if (c.done) continue;
                            wait = Wait.Routine; c.waiters.Add(this); return;
                        case IEnumerator nested:
                            stack.Push(nested); continue;
                        default:
                            wait = Wait.Frame; resumeFrame = Time.frameCount + 1; return;
                    }
                }
            }
            finally { running = false; }
        }

        void Finish()
        {
            Stop();
            foreach (var w in waiters.ToArray()) if (!w.done && w.wait == Wait.Routine) w.Step();
            waiters.Clear();
        }
        internal void Stop()
        {
            done = true;
            owner.routines.Remove(this);
        }
    }

    internal static class Scheduler
    {
        static readonly List<Coroutine> routines = new List<Coroutine>();
        sealed class Call { public MonoBehaviour owner; public string name; public MethodInfo method; public double due; public float rate; public int frame; public bool cancelled; }
        static readonly List<Call> calls = new List<Call>();

        internal static void Reset() { routines.Clear(); calls.Clear(); }
        internal static void Compact() { routines.RemoveAll(c => c.done); calls.RemoveAll(c => c.cancelled); }

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!mb.go || !mb.go.LifeActive)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{mb.go?.RawName}' is inactive!");
                return null;
            }
            var c = new Coroutine(mb, routine, methodName);
            mb.routines.Add(c);
            routines.Add(c);
            c.Step();
            return c;
        }

        internal static void RunDue()
        {
            foreach (var c in routines.ToArray())
            {
                if (c.done || c.running || Time.frameCount < c.resumeFrame) continue;
                if (c.wait == Coroutine.Wait.Frame || (c.wait == Coroutine.Wait.Seconds && Time.timeD >= c.resumeTime)) c.Step();
            }
            foreach (var call in calls.ToArray())
            {
                if (call.cancelled) continue;
                if (!call.owner.IsAlive) { call.cancelled = true; continue; }
                if (Time.frameCount <= call.frame || Time.timeD < call.due) continue;
                if (call.rate > 0) call.due += call.rate; else call.cancelled = true;
                Engine.Invoke(call.owner, call.method, Array.Empty<object>());
            }
        }
        internal static void RunEndOfFrame()
        {
            foreach (var c in routines.ToArray())
                if (!c.done && !c.running && c.wait == Coroutine.Wait.EndOfFrame && c.resumeFrame <= Time.frameCount) c.Step();
        }

        internal static void Invoke(MonoBehaviour mb, string name, float time, float rate)
        {
            if (!mb.go || !mb.go.LifeActive) return;
            var m = Engine.FindMethod(mb.GetType(), name, 0);
            if (m == null) { Debug.LogError($"Trying to Invoke method: {mb.GetType().Name}.{name} couldn't be called."); return; }
            calls.Add(new Call { owner = mb, name = name, method = m, due = Time.timeD + time, rate = rate, frame = Time.frameCount });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (var c in calls) if (c.owner == (object)mb && (name == null || c.name == name)) c.cancelled = true;
        }
        internal static bool IsInvoking(MonoBehaviour mb, string name) =>
            calls.Any(c => !c.cancelled && c.owner == (object)mb && (name == null || c.name == name));
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
}
