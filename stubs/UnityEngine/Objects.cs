// Stand-in for Unity's engine (UnityEngine): object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject, Transform) and attributes. Not Unity's code; written from this game's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine
{
    public class UnityException : SystemException { public UnityException(string message) : base(message) { } }
    public class MissingReferenceException : SystemException { public MissingReferenceException(string message) : base(message) { } }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;
        string objName = "";

        internal virtual bool IsAlive => !destroyed;
        internal virtual string RawName { get => objName; set => objName = value ?? ""; }

        public string name { get { Check(); return RawName; } set { Check(); RawName = value; } }

        internal void Check()
        {
            if (IsAlive) return;
            throw new MissingReferenceException(destroyed
                ? $"The object of type '{GetType().Name}' has been destroyed but you are still trying to access it."
                : $"The {GetType().Name} is not attached to a GameObject.");
        }

        public static bool operator ==(Object a, Object b)
        {
            if (a is null && b is null) return true;
            if (b is null) return !a.IsAlive;
            if (a is null) return !b.IsAlive;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o is not null && o.IsAlive;
        public override bool Equals(object o) => o is Object other ? this == other : o is null && !IsAlive;
        public override int GetHashCode() => id;
        public override string ToString() => IsAlive ? $"{RawName} ({GetType().FullName})" : "null";

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (obj) Engine.QueueDestroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.go;
            if (!go) return;
            if (go.tr.par != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.ddol = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Cloner.Clone(original, parent, worldPositionStays);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal readonly Transform tr;
        internal bool activeFlag = true, asset, constructing, dying, ddol;
        string tagName = "Untagged";

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool constructing)
        {
            RawName = name;
            this.constructing = constructing;
            tr = new Transform { go = this };
            comps.Add(tr);
            Engine.Register(this);
        }

        public Transform transform { get { Check(); return tr; } }
        public GameObject gameObject => this;
        /// <summary>
        /// The flag is read even after the object is destroyed, while Unity throws
        /// MissingReferenceException for a destroyed GameObject.
        /// </summary>
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = tr; t != null; t = t.par)
                    if (!t.go.activeFlag || t.go.constructing || t.go.destroyed) return false;
                return true;
            }
        }
        // Active for lifecycle purposes: active in hierarchy, not a prefab asset, not being destroyed.
        internal bool LifeActive
        {
            get
            {
                for (var t = tr; t != null; t = t.par)
                {
                    var g = t.go;
                    if (!g.activeFlag || g.constructing || g.destroyed || g.asset || g.dying) return false;
                }
                return true;
            }
        }
        internal bool IsAsset { get { for (var t = tr; t != null; t = t.par) if (t.go.asset) return true; return false; } }

        /// <summary>
        /// Any int is stored as the layer, whereas Unity logs an error and rejects layers outside 0
        /// to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted and null becomes Untagged, whereas Unity throws a UnityException
        /// for a tag not defined in the project's tag list; neither accessor here checks for a
        /// destroyed object.
        /// </summary>
        public string tag { get => tagName; set => tagName = value ?? "Untagged"; }

        public void SetActive(bool value)
        {
            Check();
            if (activeFlag == value) return;
            activeFlag = value;
            Engine.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Check();
            if (type == typeof(Transform)) return tr;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var need in new[] { rc.m_Type0, rc.m_Type1 })
                    if (need != null && !need.IsAbstract && GetComponent(need) == null) AddComponent(need);
            Component c;
            try { c = Create(type); }
            catch (Exception e) { Engine.LogException(e); return null; }
            if (c is MonoBehaviour mb) Engine.SyncBehaviour(mb);
            return c;
        }
        internal Component Create(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            c.Attached();
            return c;
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps).OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps).OfType<T>().ToArray();

        // This object and its descendants, depth first; inactive ones only when asked.
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            Check();
            if (!includeInactive && !activeInHierarchy) return Enumerable.Empty<GameObject>();
            var list = new List<GameObject>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeFlag) return;
                list.Add(g);
                foreach (var k in g.tr.kids) Walk(k.go);
            }
            Walk(this);
            return list;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        // Calls the method of that name (private too) on every script of this object; value goes to a one-parameter method.
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Check();
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var c in comps.OfType<MonoBehaviour>().ToArray())
            {
                var m = Engine.FindMethod(c.GetType(), methodName, 1) ?? Engine.FindMethod(c.GetType(), methodName, 0);
                if (m == null) continue;
                received = true;
                Engine.Invoke(c, m, m.GetParameters().Length == 0 ? Array.Empty<object>() : new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal override bool IsAlive => !destroyed && go != null;
        internal override string RawName { get => go?.RawName ?? ""; set { if (go != null) go.RawName = value; } }
        internal virtual void Attached() { }
        internal virtual void Removed() { }

        public GameObject gameObject { get { Check(); return go; } }
        public Transform transform { get { Check(); return go.tr; } }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb && mb.IsAlive) Engine.SyncBehaviour(mb);
            }
        }
        public bool isActiveAndEnabled => this is MonoBehaviour mb ? mb.onEnabled && mb.IsAlive : IsAlive && enabledFlag && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started, startQueued, dying;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        internal override void Attached() => Engine.behaviours.Add(this);

        public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName, 1) ?? Engine.FindMethod(GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
                return null;
            }
            var e = Engine.Invoke(this, m, m.GetParameters().Length == 0 ? Array.Empty<object>() : new[] { value }) as IEnumerator;
            return e == null ? null : Scheduler.Start(this, e, methodName);
        }
        public void StopCoroutine(string methodName) { foreach (var c in routines.ToArray()) if (c.methodName == methodName) c.Stop(); }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in routines.ToArray()) if (c.root == routine) c.Stop(); }
        public void StopAllCoroutines() { foreach (var c in routines.ToArray()) c.Stop(); }

        public void Invoke(string methodName, float time) => Scheduler.Invoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // A rate of exactly 0 is rejected here too, and the error is only logged; Unity throws
            // a UnityException for such small rates but lets 0 through as a single, non-repeating
            // call.
            if (repeatRate <= 0.00001f) { Debug.LogError("Invoke repeat rate has to be larger than 0.00001F"); return; }
            Scheduler.Invoke(this, methodName, time, repeatRate);
        }
        public void CancelInvoke() => Scheduler.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Scheduler.CancelInvoke(this, methodName);
        public bool IsInvoking() => Scheduler.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Scheduler.IsInvoking(this, methodName);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.Wake();
            return so;
        }
        internal void Wake() { Engine.Call(this, "Awake"); Engine.Call(this, "OnEnable"); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform par;
        internal readonly List<Transform> kids = new List<Transform>();

        internal Transform() { }

        public Transform parent { get { Check(); return par; } set => SetParent(value); }
        public Transform root { get { Check(); var t = this; while (t.par != null) t = t.par; return t; } }
        public int childCount { get { Check(); return kids.Count; } }
        public Transform GetChild(int index)
        {
            Check();
            if (index < 0 || index >= kids.Count) throw new UnityException("Transform child out of bounds");
            return kids[index];
        }
        public IEnumerator GetEnumerator() { Check(); return kids.ToArray().GetEnumerator(); }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.par) if (t == p) return true; return false; }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Check();
            if (!p) p = null;
            if (p == par) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError($"Can't make '{go.RawName}' a child of its own descendant."); return; }
            Vector3 wp = position, ws = lossyScale;
            var wr = rotation;
            bool wasDdol = root.go.ddol;
            par?.kids.Remove(this);
            par = p;
            if (p != null) p.kids.Add(this); else go.ddol = wasDdol;
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = p == null ? ws : Vector3.Scale(ws, Inv(p.lossyScale));
            }
            Engine.SyncTree(go);
        }

        public Vector3 localPosition { get { Check(); return lp; } set { Check(); lp = value; } }
        public Quaternion localRotation { get { Check(); return lr; } set { Check(); lr = value.Normalized(); } }
        public Vector3 localScale { get { Check(); return ls; } set { Check(); ls = value; } }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 position
        {
            get { Check(); return par == null ? lp : par.TransformPoint(lp); }
            set { Check(); lp = par == null ? value : par.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { Check(); return par == null ? lr : par.rotation * lr; }
            set { Check(); lr = (par == null ? value : Quaternion.Inverse(par.rotation) * value).Normalized(); }
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale { get { Check(); return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            Check();
            for (var t = this; t != null; t = t.par) p = t.lr * Vector3.Scale(t.ls, p) + t.lp;
            return p;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Check();
            if (par != null) p = par.InverseTransformPoint(p);
            return Vector3.Scale(Quaternion.Inverse(lr) * (p - lp), Inv(ls));
        }
        static Vector3 Inv(Vector3 s) => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
    }

    // ---- attributes ----
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute(float height) { this.height = height; } }
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public readonly string menuItem; public ContextMenu(string itemName) { menuItem = itemName; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public string oldName { get; }
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
    }
}

namespace UnityEngine.UI { internal class __Placeholder { } }
