// Host-side stand-in for Unity's UI input module: tests and the Player press, move and release a pointer at
// screen points; the hit UI objects get the pointer, drag and click events the way the input module sends them.
// The mouse state the scripts read through Input (position, button 0) follows the pointer.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace UnityEngine.StandIn
{
    public static class UIInput
    {
        const float DragThreshold = 10f;
        static PointerEventData ev;
        static readonly List<GameObject> entered = new List<GameObject>();
        static UIInput() { Player.Resetting += () => { ev = null; entered.Clear(); Event.current = new Event { type = EventType.Repaint }; }; }

        // Enabled raycast-target Graphics under a Canvas whose rect holds the point, topmost (highest sorting order) first;
        // then, nearest first, the colliders under the point as the cameras with a PhysicsRaycaster see them.
        public static List<RaycastResult> Raycast(Vector2 screenPos)
        {
            var hits = new List<(GameObject go, List<int> key)>();
            foreach (var g in Graphic.enabledGraphics.ToArray())
            {
                if (g == null || !g.isActiveAndEnabled || !g.raycastTarget || g.rectTransform == null) continue;
                var canvas = g.canvas;
                if (canvas == null || !canvas.isActiveAndEnabled) continue;
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, screenPos, canvas.worldCamera)) continue;
                bool blocked = false;
                foreach (var cg in g.GetComponentsInParent<CanvasGroup>()) blocked |= cg.enabled && !cg.blocksRaycasts;
                if (!blocked) hits.Add((g.gameObject, DrawOrder(g.transform, canvas.sortingOrder)));
            }
            hits.Sort((a, b) => Compare(b.key, a.key));
            var results = new List<RaycastResult>();
            foreach (var h in hits) results.Add(new RaycastResult { gameObject = h.go, index = results.Count, screenPosition = screenPos });
            foreach (PhysicsRaycaster r in Life.FindAll(typeof(PhysicsRaycaster)))
                if (r.isActiveAndEnabled)
                    foreach (var h in Physics.RaycastAll(r.GetComponent<Camera>().ScreenPointToRay(screenPos)))
                        results.Add(new RaycastResult { gameObject = h.collider.gameObject, index = results.Count, screenPosition = screenPos });
            return results;
        }

        // The canvas' sorting order, the root object's id, then sibling indices down to the object: later in this order is
        // drawn on top.
        static List<int> DrawOrder(Transform t, int sortingOrder)
        {
            var key = new List<int>();
            for (; t.parent != null; t = t.parent)
            {
                var p = t.parent;
                int i = 0;
                while (p.GetChild(i) != t) i++;
                key.Insert(0, i);
            }
            key.Insert(0, t.gameObject.GetInstanceID());
            key.Insert(0, sortingOrder);
            return key;
        }

        static int Compare(List<int> a, List<int> b)
        {
            for (int i = 0; i < a.Count && i < b.Count; i++) if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return a.Count.CompareTo(b.Count);
        }

        static GameObject Top(Vector2 pos)
        {
            var hits = Raycast(pos);
            ev.pointerCurrentRaycast = hits.Count > 0 ? hits[0] : default;
            return ev.pointerCurrentRaycast.gameObject;
        }

        static bool Send<T>(GameObject go, Action<T> f) where T : class
        {
            if (go == null) return false;
            bool sent = false;
            foreach (var c in go.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) { f(h); sent = true; }
            return sent;
        }

        static GameObject Handler<T>(GameObject go) where T : class
        {
            for (var t = go == null ? null : go.transform; t != null; t = t.parent)
                foreach (var c in t.GetComponents<Component>())
                    if (c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)) return t.gameObject;
            return null;
        }

        // Pointer goes down at a screen point; returns the topmost UI object hit (or null).
        public static GameObject Press(Vector2 screenPos)
        {
            if (ev != null) Release();
            Player.Input.mousePosition = screenPos;
            Player.Input.mouseButtons.Add(0);
            ev = new PointerEventData(EventSystem.current) { position = screenPos, pressPosition = screenPos, eligibleForClick = true, pointerId = 0 };
            var hit = Top(screenPos);
            ev.pointerEnter = hit;
            for (var t = hit == null ? null : hit.transform; t != null; t = t.parent)
            {
                entered.Add(t.gameObject);
                Send<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(ev));
            }
            var down = Handler<IPointerDownHandler>(hit);
            Send<IPointerDownHandler>(down, h => h.OnPointerDown(ev));
            ev.pointerPress = down ?? Handler<IPointerClickHandler>(hit);
            ev.pointerDrag = Handler<IDragHandler>(hit);
            return hit;
        }

        // Pointer moves while down: starts dragging past the drag threshold, then sends drag events.
        public static void Move(Vector2 screenPos)
        {
            if (ev == null) return;
            ev.delta = screenPos - ev.position;
            ev.position = screenPos;
            Player.Input.mousePosition = screenPos;
            Top(screenPos);
            if (ev.pointerDrag == null) return;
            if (!ev.dragging && (screenPos - ev.pressPosition).magnitude >= DragThreshold)
            {
                Send<IBeginDragHandler>(ev.pointerDrag, h => h.OnBeginDrag(ev));
                ev.dragging = true;
            }
            if (!ev.dragging) return;
            if (ev.pointerPress != ev.pointerDrag)
            {
                Send<IPointerUpHandler>(ev.pointerPress, h => h.OnPointerUp(ev));
                ev.eligibleForClick = false;
                ev.pointerPress = null;
            }
            Send<IDragHandler>(ev.pointerDrag, h => h.OnDrag(ev));
        }

        // Pointer goes up: pointer up, a click when released over the pressed object, end of drag, exit.
        public static void Release()
        {
            if (ev == null) return;
            var e = ev;
            Player.Input.mouseButtons.Remove(0);
            var hit = Top(e.position);
            Send<IPointerUpHandler>(e.pointerPress, h => h.OnPointerUp(e));
            if (e.pointerPress != null && e.eligibleForClick && Handler<IPointerClickHandler>(hit) == e.pointerPress)
                Send<IPointerClickHandler>(e.pointerPress, h => h.OnPointerClick(e));
            if (e.dragging) Send<IEndDragHandler>(e.pointerDrag, h => h.OnEndDrag(e));
            e.dragging = false;
            foreach (var go in entered.ToArray()) Send<IPointerExitHandler>(go, h => h.OnPointerExit(e));
            entered.Clear();
            ev = null;
        }

        public static GameObject Tap(Vector2 screenPos)
        {
            var hit = Press(screenPos);
            Release();
            return hit;
        }

        public static void Drag(Vector2 from, Vector2 to, int steps = 5)
        {
            Press(from);
            for (int i = 1; i <= steps; i++) Move(Vector2.Lerp(from, to, (float)i / steps));
            Release();
        }

        // The mesh a Graphic would hand to the canvas.
        public static VertexHelper BuildMesh(Graphic graphic)
        {
            var vh = new VertexHelper();
            graphic.PopulateMesh(vh);
            return vh;
        }
    }
}
