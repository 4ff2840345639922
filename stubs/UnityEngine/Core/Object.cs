// Stand-in for UnityEngine.Object: name, instance id, "== null" once destroyed, Instantiate (deep copy of a
// GameObject tree with its components' serialized fields), Destroy at the end of the frame, Find by type.
using System;
using UnityEngine.StandIn;
namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        internal bool destroyed;
        string objName;
        public virtual string name { get => objName; set => objName = value; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => id;
        public override int GetHashCode() => id;
        public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        internal Object ShallowCopy() { var c = (Object)MemberwiseClone(); c.id = ++nextId; return c; }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Instantiate(original, parent, worldPositionStays);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (obj) Life.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj) Life.DestroyNow(obj); }
        /// <summary>
        /// Here allowDestroyingAssets is ignored and assets are destroyed either way; Unity refuses
        /// to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyImmediate(obj);
        [Obsolete] public static void DestroyObject(Object obj) => Destroy(obj);
        /// <summary>
        /// Here a child's whole root moves to the DontDestroyOnLoad scene; Unity accepts only root
        /// objects and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.sceneHandle = SceneManagement.SceneManager.DontDestroyHandle;
        }
        public static T FindObjectOfType<T>() where T : Object { foreach (var o in Life.FindAll(typeof(T))) return (T)o; return null; }
    }
    [Flags] public enum HideFlags { None = 0, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }
}
