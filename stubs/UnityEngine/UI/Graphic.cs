// Stand-in for UnityEngine.UI's Graphic family (Graphic, MaskableGraphic, Image, RawImage, Text), LayoutElement,
// GridLayoutGroup (cells from the upper left, row by row, as many a row as the width holds; arranged each LateUpdate),
// Selectable/Button, VertexHelper and UIVertex. Nothing is drawn; meshes are built only when asked (UIInput.BuildMesh).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        internal static readonly List<Graphic> enabledGraphics = new List<Graphic>();
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public virtual Material material { get; set; }
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();
        protected override void OnEnable() { enabledGraphics.Add(this); }
        protected override void OnDisable() { enabledGraphics.Remove(this); }

        // A quad over the RectTransform's rect in this graphic's colour.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = rectTransform.rect;
            vh.Clear();
            var v = UIVertex.simpleVert;
            v.color = color;
            v.position = new Vector3(r.xMin, r.yMin); v.uv0 = new Vector2(0, 0); vh.AddVert(v);
            v.position = new Vector3(r.xMin, r.yMax); v.uv0 = new Vector2(0, 1); vh.AddVert(v);
            v.position = new Vector3(r.xMax, r.yMax); v.uv0 = new Vector2(1, 1); vh.AddVert(v);
            v.position = new Vector3(r.xMax, r.yMin); v.uv0 = new Vector2(1, 0); vh.AddVert(v);
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
        internal void PopulateMesh(VertexHelper vh) => OnPopulateMesh(vh);
    }

    public abstract class MaskableGraphic : Graphic { }

    /// <summary>
    /// Image adds no mesh of its own, so sprite, type and fillAmount leave the geometry alone and
    /// BuildMesh gives Graphic's plain quad, unlike Unity, whose Image builds its mesh from the
    /// sprite and the fill.
    /// </summary>
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Filled }
        float fill = 1f;
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    /// <summary>
    /// Text builds no glyphs: its mesh is the same single quad, unlike Unity, which makes a quad
    /// for each character.
    /// </summary>
    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class LayoutElement : UIBehaviour
    {
        public virtual float preferredWidth { get; set; } = -1;
        public virtual float preferredHeight { get; set; } = -1;
    }

    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }

        void LateUpdate()
        {
            var rt = (RectTransform)transform;
            int columns = Mathf.Max(1, Mathf.FloorToInt((rt.rect.width + spacing.x + 0.001f) / (cellSize.x + spacing.x))), i = 0;
            foreach (Transform child in transform)
            {
                if (!(child is RectTransform c) || !c.gameObject.activeSelf) continue;
                c.anchorMin = c.anchorMax = new Vector2(0, 1);
                c.sizeDelta = cellSize;
                c.anchoredPosition = new Vector2((i % columns) * (cellSize.x + spacing.x) + cellSize.x * c.pivot.x,
                    -(i / columns) * (cellSize.y + spacing.y) - cellSize.y * (1 - c.pivot.y));
                i++;
            }
        }
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint }
        /// <summary>
        /// Only stored: nothing is tinted by state here, unlike Unity, where ColorTint changes the
        /// target graphic's colour.
        /// </summary>
        public Transition transition { get; set; } = Transition.ColorTint;
        public bool interactable { get; set; } = true;

        // Interactable unless switched off here or by a CanvasGroup above.
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            foreach (var g in GetComponentsInParent<CanvasGroup>())
                if (g.enabled && !g.interactable) return false;
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Color32 color;
        public Vector4 uv0;
        public static UIVertex simpleVert = new UIVertex { normal = Vector3.back, color = new Color32(255, 255, 255, 255) };
    }

    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();
        public void Clear() { verts.Clear(); indices.Clear(); }
        public void AddVert(UIVertex v) => verts.Add(v);
        public void AddTriangle(int a, int b, int c) { indices.Add(a); indices.Add(b); indices.Add(c); }
        public void AddUIVertexQuad(UIVertex[] quad)
        {
            int s = verts.Count;
            for (int i = 0; i < 4; i++) verts.Add(quad[i]);
            AddTriangle(s, s + 1, s + 2);
            AddTriangle(s + 2, s + 3, s);
        }
        // One vertex per triangle corner, in index order.
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (var i in indices) stream.Add(verts[i]);
        }
    }
}
