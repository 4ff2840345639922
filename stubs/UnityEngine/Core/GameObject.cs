// Stand-in for UnityEngine.GameObject: active state, tag, layer, scene, components, Find and SendMessage.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
namespace UnityEngine
{
    /// <summary>
    /// Only two of Unity's primitive types exist here; Unity also has Capsule, Cylinder, Plane and
    /// Quad.
    /// </summary>
    public enum PrimitiveType { Sphere = 0, Cube = 3 }

    public sealed class GameObject : Object
    {
        internal static bool buildingAsset;        // set while the asset loader or Instantiate builds a tree
        internal readonly List<Component> components = new List<Component>();
        internal bool live;                         // in a scene: the lifecycle runs
        internal int sceneHandle;
        bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            if (!buildingAsset) { live = true; sceneHandle = SceneManager.ActiveHandle; Life.Register(this); }
            foreach (var t in components) AddComponent(t);
        }

        // A primitive: renderer, mesh filter and a collider of its shape (the mesh itself is not made).
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString(), typeof(MeshFilter), typeof(MeshRenderer));
            go.AddComponent(type == PrimitiveType.Sphere ? typeof(SphereCollider) : typeof(BoxCollider));
            // The material is made with a null shader and the filter gets no mesh, whereas Unity
            // assigns the built-in mesh and its default material.
            go.GetComponent<MeshRenderer>().sharedMaterials = new[] { new Material((Shader)null) };
            return go;
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Any string is taken as a tag here, whereas Unity throws when the tag is not defined in
        /// the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (live && was != activeInHierarchy) Life.ActiveChanged(this, !was);
        }

        void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform rt) return rt;
                var r = new RectTransform();
                r.gameObject = this;
                transform.ReplaceWith(r);
                components[components.IndexOf(transform)] = r;
                transform = r;
                return r;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (live) Life.Added(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); Collect(l, false, false); return l.ToArray(); }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(l, true, includeInactive); return l.Count > 0 ? l[0] : default; }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(l, true, includeInactive); return l.ToArray(); }
        public T GetComponentInParent<T>() { for (var t = transform; t != null; t = t.parent) if (t.gameObject.activeInHierarchy) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; } return default; }
        public T[] GetComponentsInParent<T>()
        {
            var l = new List<T>();
            for (var t = transform; t != null; t = t.parent) if (t.gameObject.activeInHierarchy) t.gameObject.Collect(l, false, true);
            return l.ToArray();
        }
        internal void Collect<T>(List<T> into, bool children, bool includeInactive)
        {
            if (children && !includeInactive && !activeInHierarchy) return;
            foreach (var c in components) if (c is T t && !c.destroyed) into.Add(t);
            if (children) foreach (var ch in transform.children.ToArray()) ch.gameObject.Collect(into, true, includeInactive);
        }

        public void SendMessage(string methodName, object value)
        {
            bool any = false;
            foreach (var c in components.ToArray()) if (c is MonoBehaviour m && !c.destroyed) any |= Life.Message(m, methodName, value);
            if (!any) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            bool absolute = name.StartsWith("/");
            var path = name.TrimStart('/').Split('/');
            foreach (var go in Life.Objects())
            {
                if (!go.activeInHierarchy) continue;
                var t = go.transform;
                int i = path.Length - 1;
                for (; i >= 0 && t != null && t.name == path[i]; i--) t = t.parent;
                if (i < 0 && (!absolute || t == null)) return go;
            }
            return null;
        }
    }
}
