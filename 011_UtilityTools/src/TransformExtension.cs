/*
 * Shortcuts that reset a Transform's local values or change a single x value of a Transform or
 * RectTransform, keeping the other axes as they were.
 */
using UnityEngine;

namespace UtilityTools
{
    public static class TransformExtension
    {
        /// <summary>
        /// Local position and rotation to zero, local scale to one.
        /// </summary>
        public static void Reset(this Transform transform)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }

        public static void SetLocalScaleX(this Transform transform, float x)
        {
            // localScale hands back a struct copy; changing only the copy would leave the
            // transform alone, so it is written back whole.
            var scale = transform.localScale;
            scale.x = x;
            transform.localScale = scale;
        }

        public static void SetAnchoredX(this RectTransform rectTransform, float x)
        {
            // Same pattern for anchoredPosition: y keeps its value.
            var position = rectTransform.anchoredPosition;
            position.x = x;
            rectTransform.anchoredPosition = position;
        }

        public static void SetWidth(this RectTransform rectTransform, float width)
        {
            var size = rectTransform.sizeDelta;
            size.x = width;
            rectTransform.sizeDelta = size;
        }
    }
}
