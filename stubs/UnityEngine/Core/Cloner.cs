// Stand-in for Unity's object cloning and its serializer's field rules: Instantiate copies a GameObject tree with
// each component's serialized fields (public or [SerializeField], not [NonSerialized]; for engine types every
// field), references into the copied tree re-pointed at the copies; nested [Serializable] classes and lists copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace UnityEngine.StandIn
{
    internal static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        // Fields Unity's serializer would write for a type (all fields for the engine's own types).
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                bool own = t.Assembly == engine;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (own ? f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour)
                            : f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    list.Add(f);
                }
            }
            return fieldCache[type] = list;
        }

        internal static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        internal static Object Instantiate(Object original, Transform parent, bool worldStays)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = original.ShallowCopy();
                CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject) { Life.Call(copy, "Awake"); Life.Call(copy, "OnEnable"); }
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject.buildingAsset = true;
            GameObject root;
            try { root = CopyTree(srcGo, map); }
            finally { GameObject.buildingAsset = false; }
            foreach (var kv in map)
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, 0);
            root.name = srcGo.name + "(Clone)";
            var t = root.transform;
            Vector3 wp = srcGo.transform.position; Quaternion wr = srcGo.transform.rotation;
            root.sceneHandle = parent != null ? parent.root.gameObject.sceneHandle : SceneManagement.SceneManager.ActiveHandle;
            Life.Enter(root);
            if (parent != null)
            {
                t.SetParent(parent, false);
                if (worldStays) { t.position = wp; t.rotation = wr; }
            }
            Life.WakeTree(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, hideFlags = src.hideFlags };
            map[src] = go;
            foreach (var c in src.components)
            {
                if (c.destroyed) continue;
                Component n = c is Transform ? go.AddComponent(c.GetType()) : (Component)New(c.GetType());
                if (!(c is Transform)) { n.gameObject = go; go.components.Add(n); }
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                map[c] = n;
            }
            CopyPlacement(src.transform, go.transform);
            foreach (var ch in src.transform.children)
                if (!ch.destroyed) CopyTree(ch.gameObject, map).transform.SetParent(go.transform, false);
            if (!src.activeSelf) go.SetActive(false);
            return go;
        }
        static void CopyPlacement(Transform s, Transform d)
        {
            d.lp = s.lp; d.lr = s.lr; d.ls = s.ls;
            if (s is RectTransform a && d is RectTransform b)
            { b.sizeDelta = a.sizeDelta; b.CopyAnchors(a); }
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerializedFields(src.GetType()))
                if (Copy(f.GetValue(src), map, depth, f.DeclaringType.Assembly == engine, out var v)) f.SetValue(dst, v);
        }

        // Copies one serialized value; false = the serializer does not hold it (the copy keeps its own). The engine's
        // own types also keep dictionaries (copied) and plain objects (shared).
        static bool Copy(object v, Dictionary<Object, Object> map, int depth, bool own, out object result)
        {
            result = v;
            if (v == null) return true;
            if (v is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
            var t = v.GetType();
            if (t.IsValueType || v is string) return true;
            if (v is Delegate || depth > 10) return false;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { if (!Copy(a.GetValue(i), map, depth + 1, own, out var e)) return false; na.SetValue(e, i); }
                result = na; return true;
            }
            bool list = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
            if (list || own && v is IDictionary)
            {
                var n = Activator.CreateInstance(t);
                if (v is IDictionary d)
                    foreach (DictionaryEntry x in d)
                    {
                        if (!Copy(x.Key, map, depth + 1, own, out var k) || !Copy(x.Value, map, depth + 1, own, out var e)) return false;
                        ((IDictionary)n)[k] = e;
                    }
                else foreach (var x in (IList)v) { if (!Copy(x, map, depth + 1, own, out var e)) return false; ((IList)n).Add(e); }
                result = n; return true;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return own;
            // The copy is built from the value's runtime type, whereas Unity's serializer goes by
            // the field's declared type unless the field is [SerializeReference]. So a derived
            // value in a base-typed field keeps its derived fields here, where Unity would keep
            // only the base type's.
            var c = New(t);
            CopyFields(v, c, map, depth + 1);
            result = c; return true;
        }
    }
}
