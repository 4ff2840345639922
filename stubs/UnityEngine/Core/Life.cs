// Stand-in for the engine's player loop internals: object registry, script messages (by name, like Unity),
// Awake/OnEnable/Start/OnDisable/OnDestroy, coroutines, Invoke, and the end-of-frame Destroy queue.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine.StandIn
{
    internal static class Life
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal class Invocation { public MonoBehaviour owner; public string name; public float at, rate; }
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        internal static void Clear()
        {
            objects.Clear(); roots.Clear(); behaviours.Clear(); startQueue.Clear();
            coroutines.Clear(); invokes.Clear(); doomed.Clear();
        }

        // ---- registry ----
        internal static void Register(GameObject go) { objects.Add(go); if (go.transform.parent == null) roots.Add(go.transform); }
        internal static IEnumerable<GameObject> Objects() { foreach (var go in objects.ToArray()) if (!go.destroyed) yield return go; }
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in Objects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour b) || b.enabled)) yield return c;
            }
        }

        // ---- messages ----
        internal static MethodInfo Method(Type t, string name, bool withArg)
        {
            if (methods.TryGetValue((t, name, withArg), out var m)) return m;
            for (var k = t; k != null && m == null && k != typeof(MonoBehaviour); k = k.BaseType)
                foreach (var c in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (c.Name == name && c.GetParameters().Length == (withArg ? 1 : 0) && !c.IsGenericMethodDefinition) { m = c; break; }
            return methods[(t, name, withArg)] = m;
        }
        internal static bool Has(object target, string name) => Method(target.GetType(), name, false) != null;

        // Calls a script message; an exception is logged and the loop goes on (as in Unity).
        internal static bool Call(object target, string name, object arg = null, bool withArg = false)
        {
            var m = Method(target.GetType(), name, withArg);
            if (m == null) return false;
            try
            {
                var r = m.Invoke(target, withArg ? new[] { arg } : null);
                if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return true;
        }
        internal static bool Message(MonoBehaviour m, string name, object value)
        {
            if (value != null && Method(m.GetType(), name, true) != null) return Call(m, name, value, true);
            return Call(m, name);
        }

        // ---- lifecycle ----
        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy) Wake(c);
        }
        static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !b.enabledCalled && !c.destroyed && c.gameObject.activeInHierarchy) Enable(b);
        }
        static void Enable(Behaviour b)
        {
            b.enabledCalled = true;
            Call(b, "OnEnable");
            if (b is MonoBehaviour m && !m.started && !m.startQueued) { m.startQueued = true; startQueue.Add(m); }
        }
        static void Disable(Behaviour b) { if (!b.enabledCalled) return; b.enabledCalled = false; Call(b, "OnDisable"); }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || !b.gameObject.live || !b.gameObject.activeInHierarchy || !b.awoken) return;
            if (b.enabled) Enable(b); else Disable(b);
        }

        // The object's activeInHierarchy flipped: wake/enable or disable its subtree's components.
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (nowActive) Wake(c);
                else if (c is Behaviour b) { Disable(b); if (b is MonoBehaviour m) StopCoroutines(co => co.owner == m); }
            }
            foreach (var ch in go.transform.children.ToArray()) if (ch.gameObject.activeSelf) ActiveChanged(ch.gameObject, nowActive);
        }

        // A tree built without lifecycle (Instantiate) enters the scene.
        internal static void Enter(GameObject go)
        {
            go.live = true;
            Register(go);
            foreach (var c in go.components) if (c is MonoBehaviour mb) behaviours.Add(mb);
            foreach (var ch in go.transform.children) { ch.gameObject.sceneHandle = go.sceneHandle; Enter(ch.gameObject); }
        }
        internal static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) if (!c.destroyed) Wake(c);
            foreach (var ch in go.transform.children.ToArray()) WakeTree(ch.gameObject);
        }

        internal static void RunStarts()
        {
            while (true)
            {
                var ready = startQueue.FindAll(m => m.destroyed || m.isActiveAndEnabled);
                if (ready.Count == 0) return;
                foreach (var m in ready)
                {
                    startQueue.Remove(m); m.startQueued = false;
                    if (m.destroyed || m.started) continue;
                    m.started = true;
                    Call(m, "Start");
                }
            }
        }
        internal static void Broadcast(string message, bool onlyStarted = true)
        {
            foreach (var m in behaviours.ToArray())
                if (!m.destroyed && m.isActiveAndEnabled && (m.started || !onlyStarted)) Call(m, message);
        }
        internal static void BroadcastAll(string message, object arg)
        {
            foreach (var m in behaviours.ToArray()) if (!m.destroyed && m.isActiveAndEnabled) Call(m, message, arg, true);
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object o, float t) => doomed.Add((o, Time.time + t));
        internal static void DestroyDue()
        {
            foreach (var d in doomed.ToArray())
                if (d.at <= Time.time) { doomed.Remove(d); if (!d.obj.destroyed) DestroyNow(d.obj); }
        }
        internal static void DestroyNow(Object o)
        {
            switch (o)
            {
                case GameObject go:
                    if (go.live && go.activeInHierarchy) ActiveChanged(go, false);
                    Gone(go);
                    var t = go.transform;
                    if (t.parent != null) t.parent.children.Remove(t); else roots.Remove(t);
                    break;
                case Transform tr:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is Behaviour b) Disable(b);
                    if (c.awoken) Call(c, "OnDestroy");
                    Forget(c);
                    c.gameObject.components.Remove(c);
                    break;
                case ScriptableObject so:
                    Call(so, "OnDisable"); Call(so, "OnDestroy");
                    o.destroyed = true;
                    break;
                default:
                    o.destroyed = true;
                    break;
            }
        }
        static void Gone(GameObject go)
        {
            foreach (var ch in go.transform.children.ToArray()) Gone(ch.gameObject);
            var cs = go.components.ToArray();     // every OnDestroy still reaches its sibling components
            foreach (var c in cs) if (c.awoken && !(c is Transform)) Call(c, "OnDestroy");
            foreach (var c in cs) Forget(c);
            go.destroyed = true;
            objects.Remove(go);
        }
        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour m)
            {
                behaviours.Remove(m); startQueue.Remove(m);
                StopCoroutines(co => co.owner == m);
                invokes.RemoveAll(i => i.owner == m);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.live || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var c in coroutines.FindAll(which)) c.done = true;
            coroutines.RemoveAll(which);
        }
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                var y = top.Current;
                co.waitFor = y; co.frame = Time.frameCount;
                if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
                else if (y is IEnumerator e) { co.stack.Push(e); continue; }
                return;
            }
        }
        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

        // Resumes the coroutines whose wait of the given kind is over. kind: 0 = after Update, 2 = end of frame.
        internal static void Resume(int kind)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                bool ready;
                switch (co.waitFor)
                {
                    case WaitForEndOfFrame _: ready = kind == 2; break;
                    case WaitForSeconds _: ready = kind == 0 && Time.time >= co.until && co.frame < Time.frameCount; break;
                    case Coroutine c: ready = kind == 0 && c.done; break;
                    case AsyncOperation a: ready = kind == 0 && a.isDone; break;
                    // Any other yielded value resumes after the next frame's Update; Unity resumes
                    // WaitForFixedUpdate after FixedUpdate instead.
                    default: ready = kind == 0 && co.frame < Time.frameCount; break;
                }
                if (ready) Advance(co);
            }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour m, string name, float time, float rate)
        {
            if (Method(m.GetType(), name, false) == null) { Debug.LogError("Trying to Invoke method: " + m.GetType().Name + "." + name + " couldn't be called."); return; }
            invokes.Add(new Invocation { owner = m, name = name, at = Time.time + time, rate = rate });
        }
        internal static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.at > Time.time || !invokes.Contains(i)) continue;
                if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
                if (!i.owner) { invokes.Remove(i); continue; }
                Call(i.owner, i.name);
            }
        }
    }
}
