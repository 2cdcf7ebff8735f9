// Stand-in for Zenject (Extenject) dependency injection: the container (bindings, resolving, creation, injection).
// Not Zenject's code; written from this game's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public class DiContainer
    {
        // Returned by Find when an optional injection point has nothing to receive.
        static readonly object Missing = new object();

        readonly DiContainer _parent;
        readonly List<Binding> _bindings = new List<Binding>();
        readonly Dictionary<Type, object> _singles = new Dictionary<Type, object>();
        readonly HashSet<Binding> _creating = new HashSet<Binding>();
        readonly ConditionalWeakTable<object, object> _injected = new ConditionalWeakTable<object, object>();

        // Where objects made by this container go (the project context keeps them under its own object).
        internal Transform DefaultParent;
        internal string Name = "";

        public DiContainer(DiContainer parent = null)
        {
            _parent = parent;
            ZenjectState.Hook();
        }

        // ---- binding ----

        public ConcreteBinder<TContract> Bind<TContract>() =>
            new ConcreteBinder<TContract>(AddBinding(typeof(TContract), new[] { typeof(TContract) }));

        public FromBinder<T> BindInterfacesTo<T>() =>
            new FromBinder<T>(AddBinding(typeof(T), typeof(T).GetInterfaces()));

        public FromBinder<T> BindInterfacesAndSelfTo<T>() =>
            new FromBinder<T>(AddBinding(typeof(T), new[] { typeof(T) }.Concat(typeof(T).GetInterfaces())));

        internal Binding AddBinding(Type concrete, IEnumerable<Type> contracts)
        {
            var binding = new Binding { Concrete = concrete, Contracts = contracts.Distinct().ToList() };
            _bindings.Add(binding);
            return binding;
        }

        // What a ZenjectBinding component does: binds the component itself under the chosen contracts.
        internal void BindComponent(ZenjectBinding zb)
        {
            if (zb.Components == null) return;
            object id = string.IsNullOrEmpty(zb.Identifier) ? null : zb.Identifier;
            foreach (var component in zb.Components)
            {
                if (component == null) continue;
                var type = component.GetType();
                var contracts = zb.BindType == BindTypes.Self ? new[] { type }
                    : zb.BindType == BindTypes.AllInterfaces ? type.GetInterfaces()
                    : new[] { type }.Concat(type.GetInterfaces()).ToArray();
                var binding = AddBinding(type, contracts);
                binding.Kind = CreateKind.Instance;
                binding.Source = component;
                binding.Id = id;
            }
        }

        // ---- resolving ----

        public T Resolve<T>() => (T)Find(typeof(T), null, false, null, "Resolve<" + TypeName(typeof(T)) + ">()");

        // Value for one injection point: an extra argument of that type first, then the container itself,
        // then a list of every binding or the one binding in this container or the nearest parent that has it.
        object Find(Type type, object id, bool optional, List<object> extras, string into)
        {
            if (id == null && extras != null)
                for (int i = 0; i < extras.Count; i++)
                    if (type.IsInstanceOfType(extras[i]))
                    {
                        var arg = extras[i];
                        extras.RemoveAt(i);
                        return arg;
                    }

            if (type == typeof(DiContainer) && id == null) return this;

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var element = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                for (var c = this; c != null; c = c._parent)
                    foreach (var binding in c.Matching(element, id))
                        list.Add(c.Provide(binding));
                if (list.Count == 0 && !optional) throw Unresolved(type, id, into);
                return list;
            }

            for (var c = this; c != null; c = c._parent)
            {
                var found = c.Matching(type, id);
                if (found.Count == 0) continue;
                if (found.Count > 1)
                    throw new ZenjectException("Found " + found.Count + " bindings of " + Describe(type, id) + " in the " + c.Label +
                                               " container while resolving " + into + "; expected one");
                return c.Provide(found[0]);
            }

            if (optional) return Missing;
            throw Unresolved(type, id, into);
        }

        List<Binding> Matching(Type type, object id) =>
            _bindings.Where(b => Equals(b.Id, id) && b.Contracts.Contains(type)).ToList();

        ZenjectException Unresolved(Type type, object id, string into) =>
            new ZenjectException("Unable to resolve " + Describe(type, id) + " for " + into + ": nothing is bound to it in the " +
                                 Label + " container or its parents");

        string Label => Name.Length > 0 ? Name : "current";

        // The value of a binding of this container: made here, so with this container's bindings and parent.
        object Provide(Binding b)
        {
            if (b.Kind == CreateKind.Instance)
            {
                InjectOnce(b.Source, null);
                return b.Source;
            }
            if (b.Single && _singles.TryGetValue(b.Concrete, out var single)) return single;
            if (!_creating.Add(b))
                throw new ZenjectException("Circular dependency: " + TypeName(b.Concrete) + " is needed while it is being created");
            try { return Create(b); }
            finally { _creating.Remove(b); }
        }

        object Create(Binding b)
        {
            switch (b.Kind)
            {
                case CreateKind.New:
                    return Construct(b.Concrete, null, o => Keep(b, o));

                case CreateKind.NewComponentOnNewGameObject:
                    using (Engine.DeferAwake())
                    {
                        var go = new GameObject(b.Concrete.Name);
                        if (DefaultParent != null) go.transform.SetParent(DefaultParent);
                        var component = go.AddComponent(b.Concrete);
                        Keep(b, component);
                        InjectOnce(component, null);
                        return component;
                    }

                case CreateKind.Prefab:
                case CreateKind.PrefabResource:
                {
                    var prefab = b.Kind == CreateKind.Prefab ? (Object)b.Source : LoadPrefab((string)b.Source);
                    if (prefab == null)
                        throw new ZenjectException("The prefab bound to " + TypeName(b.Concrete) + " is missing");
                    using (Engine.DeferAwake())
                    {
                        var go = Clone(prefab, DefaultParent);
                        var component = FindComponent(go, b.Concrete);
                        if (component == null)
                            throw new ZenjectException("Prefab '" + prefab.name + "' has no component " + TypeName(b.Concrete));
                        // Kept before the hierarchy is injected, so its members may ask for it back.
                        Keep(b, component);
                        InjectHierarchy(go, null);
                        return component;
                    }
                }

                case CreateKind.ScriptableObjectResource:
                {
                    var path = (string)b.Source;
                    var asset = Resources.Load(path, b.Concrete);
                    if (asset == null)
                        throw new ZenjectException("No resource '" + path + "' of type " + TypeName(b.Concrete) + " for its binding");
                    Keep(b, asset);
                    InjectOnce(asset, null);
                    return asset;
                }

                case CreateKind.Getter:
                {
                    var value = b.Getter(this);
                    Keep(b, value);
                    return value;
                }
            }
            throw new ZenjectException("Unknown binding kind " + b.Kind);
        }

        void Keep(Binding b, object value)
        {
            if (b.Single) _singles[b.Concrete] = value;
        }

        // The lifecycle objects of this container only (its own bindings), in registration order, each once.
        internal List<T> LocalAll<T>()
        {
            // The order here is registration order only; Zenject sorts initializables, tickables
            // and disposables by the priorities set with BindExecutionOrder.
            var result = new List<T>();
            foreach (var b in _bindings.ToList())
                if (b.Id == null && b.Contracts.Contains(typeof(T)) && Provide(b) is T value && !result.Any(r => ReferenceEquals(r, value)))
                    result.Add(value);
            return result;
        }

        internal void ResolveNonLazy()
        {
            foreach (var b in _bindings.ToList())
                if (b.NonLazy) Provide(b);
        }

        // ---- creating ----

        // A plain class through its constructor ([Inject] one, else the one with most parameters), then injected.
        public T Instantiate<T>(IEnumerable<object> extraArgs) =>
            (T)Construct(typeof(T), extraArgs == null ? new List<object>() : extraArgs.ToList(), null);

        object Construct(Type type, List<object> extras, Action<object> beforeInject)
        {
            if (typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
                throw new ZenjectException("Cannot create " + TypeName(type) + " with a constructor" +
                                           (type.IsInterface ? " (an interface: bind it To<...>() a class)" : ""));
            var ctor = PickConstructor(type);
            var args = Arguments(ctor, extras, "the constructor of " + TypeName(type));
            var obj = Call(() => ctor.Invoke(args));
            beforeInject?.Invoke(obj);
            InjectCore(obj, extras);
            return obj;
        }

        static ConstructorInfo PickConstructor(Type type)
        {
            var all = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var marked = all.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), false));
            if (marked != null) return marked;
            var pool = all.Any(c => c.IsPublic) ? all.Where(c => c.IsPublic) : all;
            var ctor = pool.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (ctor == null) throw new ZenjectException(TypeName(type) + " has no constructor");
            return ctor;
        }

        public GameObject InstantiatePrefab(Object prefab, Transform parentTransform)
        {
            using (Engine.DeferAwake())
            {
                var go = Clone(prefab, parentTransform);
                InjectHierarchy(go, null);
                return go;
            }
        }

        // Every MonoBehaviour of the new hierarchy is injected (extra args matched by type) before its Awake;
        // the first component of type T in it (inactive ones included) is returned, or null.
        public T InstantiatePrefabForComponent<T>(Object prefab, Transform parentTransform, IEnumerable<object> extraArgs)
        {
            using (Engine.DeferAwake())
            {
                var go = Clone(prefab, parentTransform);
                InjectHierarchy(go, extraArgs);
                // A prefab with no component of type T gives null in this stub, unlike Zenject,
                // which throws.
                return (T)(object)FindComponent(go, typeof(T));
            }
        }

        public T InstantiatePrefabResourceForComponent<T>(string resourcePath, Transform parentTransform, IEnumerable<object> extraArgs) =>
            InstantiatePrefabForComponent<T>(LoadPrefab(resourcePath), parentTransform, extraArgs);

        static Object LoadPrefab(string path)
        {
            var prefab = Resources.Load(path);
            if (prefab == null) throw new ZenjectException("No prefab at resource path '" + path + "'");
            return prefab;
        }

        static GameObject Clone(Object prefab, Transform parent)
        {
            if (prefab == null) throw new ZenjectException("Cannot instantiate a missing prefab");
            var clone = parent != null ? Object.Instantiate(prefab, parent) : Object.Instantiate(prefab);
            if (clone is GameObject go) return go;
            if (clone is Component component) return component.gameObject;
            throw new ZenjectException("'" + prefab.name + "' is not a prefab");
        }

        static Component FindComponent(GameObject go, Type type) =>
            go.transform.GetComponentsInChildren<Component>(true).FirstOrDefault(type.IsInstanceOfType);

        // ---- injecting ----

        public void Inject(object injectable) => Inject(injectable, null);

        public void Inject(object injectable, IEnumerable<object> extraArgs) =>
            InjectCore(injectable, extraArgs?.ToList());

        // Each MonoBehaviour gets its own copy of the extra args.
        internal void InjectHierarchy(GameObject go, IEnumerable<object> extras)
        {
            var args = extras?.ToList();
            foreach (var behaviour in go.transform.GetComponentsInChildren<MonoBehaviour>(true))
                InjectOnce(behaviour, args == null ? null : new List<object>(args));
        }

        internal void InjectOnce(object obj, List<object> extras)
        {
            if (obj == null || _injected.TryGetValue(obj, out _)) return;
            InjectCore(obj, extras);
        }

        // Fields and properties first (base class first), then [Inject] methods (base class first).
        void InjectCore(object obj, List<object> extras)
        {
            if (obj == null) return;
            _injected.AddOrUpdate(obj, null);
            var info = InjectInfo.Of(obj.GetType());
            foreach (var point in info.Members)
            {
                var into = TypeName(obj.GetType()) + "." + point.Member.Name + Where(obj);
                var value = Find(point.Type, point.Id, point.Optional, extras, into);
                if (value == Missing) continue;
                if (point.Member is FieldInfo field) field.SetValue(obj, value);
                else Call(() => { ((PropertyInfo)point.Member).SetValue(obj, value); return null; });
            }
            foreach (var method in info.Methods)
            {
                var args = Arguments(method, extras, TypeName(obj.GetType()) + "." + method.Name + Where(obj));
                Call(() => method.Invoke(obj, args));
            }
        }

        // Constructor or [Inject] method arguments; a parameter with a default value is optional.
        object[] Arguments(MethodBase method, List<object> extras, string of)
        {
            var parameters = method.GetParameters();
            var args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                var p = parameters[i];
                var inject = p.GetCustomAttribute<InjectAttribute>();
                var injectOptional = p.GetCustomAttribute<InjectOptionalAttribute>();
                var optional = p.HasDefaultValue || inject?.Optional == true || injectOptional != null;
                var value = Find(p.ParameterType, inject?.Id ?? injectOptional?.Id, optional, extras, "parameter '" + p.Name + "' of " + of);
                args[i] = value != Missing ? value
                    : p.HasDefaultValue ? p.DefaultValue
                    : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null;
            }
            return args;
        }

        static string Where(object obj) => obj is Component c ? " (on '" + c.gameObject.name + "')" : "";

        static object Call(Func<object> f)
        {
            try { return f(); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static string Describe(Type type, object id) => TypeName(type) + (id != null ? " with id '" + id + "'" : "");

        internal static string TypeName(Type t) =>
            t.IsGenericType
                ? t.Name.Substring(0, t.Name.IndexOf('`')) + "<" + string.Join(", ", t.GetGenericArguments().Select(TypeName)) + ">"
                : t.Name;
    }

    // The injection points of a type, found once: members and methods marked [Inject] or [InjectOptional],
    // private and inherited ones too.
    internal sealed class InjectInfo
    {
        internal sealed class Point { public MemberInfo Member; public Type Type; public object Id; public bool Optional; }

        public readonly List<Point> Members = new List<Point>();
        public readonly List<MethodInfo> Methods = new List<MethodInfo>();

        static readonly Dictionary<Type, InjectInfo> Cache = new Dictionary<Type, InjectInfo>();

        internal static void Clear() => Cache.Clear();

        internal static InjectInfo Of(Type type)
        {
            if (Cache.TryGetValue(type, out var info)) return info;
            info = new InjectInfo();
            var levels = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType) levels.Add(t);
            levels.Reverse();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var level in levels)
            {
                foreach (var f in level.GetFields(flags)) Add(info, f, f.FieldType);
                foreach (var p in level.GetProperties(flags)) Add(info, p, p.PropertyType);
                info.Methods.AddRange(level.GetMethods(flags).Where(m => m.IsDefined(typeof(InjectAttribute), false)));
            }
            Cache[type] = info;
            return info;
        }

        static void Add(InjectInfo info, MemberInfo member, Type type)
        {
            var inject = member.GetCustomAttribute<InjectAttribute>(false);
            var optional = member.GetCustomAttribute<InjectOptionalAttribute>(false);
            if (inject != null) info.Members.Add(new Point { Member = member, Type = type, Id = inject.Id, Optional = inject.Optional });
            else if (optional != null) info.Members.Add(new Point { Member = member, Type = type, Id = optional.Id, Optional = true });
        }
    }
}
