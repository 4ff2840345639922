using UnityEngine;
// ReSharper disable once CheckNamespace
namespace Talmenix {
    public static class RectTransformExtension {
        /// <summary>
        /// 复制传入对象的布局信息
        /// </summary>
        /// <param name="rectTransform"></param>
        /// <param name="other"></param>
        public static void CopyFrom(this RectTransform rectTransform, RectTransform other) {
            rectTransform.pivot = other.pivot; // first: a later pivot change would move the copied rect
            rectTransform.anchoredPosition = other.anchoredPosition;
            rectTransform.anchoredPosition3D = other.anchoredPosition3D;
            rectTransform.anchorMax = other.anchorMax;
            rectTransform.anchorMin = other.anchorMin;
            rectTransform.offsetMax = other.offsetMax;
            rectTransform.offsetMin = other.offsetMin;
            rectTransform.localScale = other.localScale;
            rectTransform.sizeDelta = other.sizeDelta;
        }

        /// <summary>
        /// 快捷设置AnchoredX
        /// </summary>
        /// <param name="rectTransform"></param>
        /// <param name="x"></param>
        public static void SetAnchoredX(this RectTransform rectTransform, float x) {
            // anchoredPosition is a struct, so it is copied, changed and assigned back. Changing
            // the property's x in place would not compile.
            Vector2 v = rectTransform.anchoredPosition;
            v.x = x;
            rectTransform.anchoredPosition = v;
        }

        /// <summary>
        /// 快捷设置AnchordY
        /// </summary>
        /// <param name="rectTransform"></param>
        /// <param name="y"></param>
        public static void SetAnchoredY(this RectTransform rectTransform, float y) {
            Vector2 v = rectTransform.anchoredPosition;
            v.y = y;
            rectTransform.anchoredPosition = v;
        }

        /// <summary>
        /// 快捷设置Width
        /// </summary>
        /// <param name="rectTransform"></param>
        /// <param name="x"></param>
        public static void SetWidth(this RectTransform rectTransform, float x) {
            // sizeDelta is size relative to the anchors, so it equals the width only when both
            // horizontal anchors coincide. With stretched anchors, x = 0 means as wide as the
            // parent.
            Vector2 v = rectTransform.sizeDelta;
            v.x = x;
            rectTransform.sizeDelta = v;
        }

        /// <summary>
        /// 快捷设置Height
        /// </summary>
        /// <param name="rectTransform"></param>
        /// <param name="y"></param>
        public static void SetHeight(this RectTransform rectTransform, float y) {
            // Same rule for height. With stretched vertical anchors this value adds to the
            // anchored span.
            Vector2 v = rectTransform.sizeDelta;
            v.y = y;
            rectTransform.sizeDelta = v;
        }
    }
}
