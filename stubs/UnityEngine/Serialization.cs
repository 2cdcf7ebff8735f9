// Stand-in for Unity's engine (UnityEngine): Unity's serialization rules, used by Object.Instantiate (cloning) and by
// Resources.Load of ScriptableObjects from JSON. Not Unity's code; written from this game's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class Serial
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        // The fields Unity would serialize: public or [SerializeField], not static/const/readonly/[NonSerialized], of a type
        // Unity can serialize; inherited ones too, the engine's base classes excluded.
        internal static FieldInfo[] Fields(Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue(type, out var f)) return f;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour)
                     && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                    list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => !x.IsInitOnly && !x.IsLiteral && !x.IsNotSerialized && (x.IsPublic || x.IsDefined(typeof(SerializeField), true))
                                    && Serializable(x.FieldType, true)));
                return cache[type] = list.ToArray();
            }
        }

        internal static bool Serializable(Type t, bool collectionAllowed)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return collectionAllowed && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), false);
            if (IsList(t)) return collectionAllowed && Serializable(t.GetGenericArguments()[0], false);
            if (IsSystem(t) || t.IsAbstract || t.IsInterface || t.ContainsGenericParameters || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsSerializable || (t.IsValueType && t.Namespace == "UnityEngine");
        }
        static bool IsSystem(Type t) => t.Assembly == typeof(object).Assembly || (t.Namespace ?? "").StartsWith("System") || (t.Namespace ?? "").StartsWith("Newtonsoft");
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        // A copy of value as Unity's serialize-then-deserialize would give it, Object references passed through remap.
        internal static object Copy(object value, Type t, Func<Object, Object> remap, int depth)
        {
            if (t.IsPrimitive || t.IsEnum) return value;
            if (t == typeof(string)) return value ?? "";
            if (typeof(Object).IsAssignableFrom(t)) return value is Object o ? remap(o) : null;
            if (t.IsArray)
            {
                var et = t.GetElementType();
                var src = value as Array;
                var arr = Array.CreateInstance(et, src?.Length ?? 0);
                for (int i = 0; i < arr.Length; i++) arr.SetValue(Copy(src.GetValue(i), et, remap, depth + 1), i);
                return arr;
            }
            if (IsList(t))
            {
                var et = t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(t);
                if (value is IList src) foreach (var x in src) list.Add(Copy(x, et, remap, depth + 1));
                return list;
            }
            if (t.IsValueType && t.Namespace == "UnityEngine") return value;
            if (depth > 10) return t.IsValueType ? Activator.CreateInstance(t) : null;
            var r = New(t);
            if (value != null) CopyFields(value, r, t, remap, depth + 1);
            return r;
        }
        internal static void CopyFields(object from, object to, Type t, Func<Object, Object> remap, int depth)
        {
            foreach (var f in Fields(t)) f.SetValue(to, Copy(f.GetValue(from), f.FieldType, remap, depth));
        }
        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }

        // JSON with exactly the Unity-serialized fields; Object references written as Resources paths.
        internal static readonly JsonSerializerSettings Json = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            Converters = { new AssetPathConverter() },
        };
        sealed class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type t) => Fields(t).Cast<MemberInfo>().ToList();
            protected override JsonProperty CreateProperty(MemberInfo m, MemberSerialization s)
            {
                var p = base.CreateProperty(m, s);
                p.PropertyName = m.Name;
                p.Readable = p.Writable = true;
                return p;
            }
        }
        sealed class AssetPathConverter : JsonConverter
        {
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
            public override bool CanWrite => false;
            public override void WriteJson(JsonWriter w, object v, JsonSerializer s) => throw new NotSupportedException();
            public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s)
            {
                if (r.TokenType == JsonToken.String) return Resources.Load((string)r.Value, t);
                if (r.TokenType != JsonToken.Null) r.Skip();
                return null;
            }
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.go;
            if (srcGo == null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var clones = new List<GameObject>();
            GameObject Make(GameObject s, Transform into)
            {
                var g = new GameObject(s.RawName, true) { activeFlag = s.activeFlag, layer = s.layer, tag = s.tag };
                clones.Add(g);
                map[s] = g;
                map[s.tr] = g.tr;
                g.tr.lp = s.tr.lp; g.tr.lr = s.tr.lr; g.tr.ls = s.tr.ls;
                if (into != null) { g.tr.par = into; into.kids.Add(g.tr); }
                foreach (var c in s.comps)
                {
                    if (c is Transform) continue;
                    var n = g.Create(c.GetType());
                    if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                    map[c] = n;
                }
                foreach (var k in s.tr.kids) Make(k.go, g.tr);
                return g;
            }
            var root = Make(srcGo, null);
            Object Remap(Object o) => map.TryGetValue(o, out var c) ? c : o;
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) Serial.CopyFields(c, pair.Value, c.GetType(), Remap, 0);

            root.RawName = srcGo.RawName + "(Clone)";
            if (parent == null || worldPositionStays) { root.tr.lp = srcGo.tr.position; root.tr.lr = srcGo.tr.rotation; root.tr.ls = srcGo.tr.lossyScale; }
            if (parent)
            {
                root.tr.par = parent;
                parent.kids.Add(root.tr);
                if (worldPositionStays)
                {
                    root.tr.position = srcGo.tr.position;
                    root.tr.rotation = srcGo.tr.rotation;
                }
            }
            foreach (var g in clones) g.constructing = false;
            Engine.SyncTree(root);
            return map[original];
        }

        static Object CloneAsset(Object original)
        {
            Object copy;
            if (original is ScriptableObject)
            {
                copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Serial.CopyFields(original, copy, original.GetType(), o => o, 0);
                copy.RawName = original.RawName + "(Clone)";
                ((ScriptableObject)copy).Wake();
                return copy;
            }
            copy = (Object)Activator.CreateInstance(original.GetType(), true);
            foreach (var f in AllFields(original.GetType())) f.SetValue(copy, f.GetValue(original));
            copy.RawName = original.RawName + "(Clone)";
            return copy;
        }
        static IEnumerable<FieldInfo> AllFields(Type t)
        {
            for (; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) yield return f;
        }
    }
}
