using UnityEngine;

namespace UtilityTools
{
    public static class UIAdaptive
    {
        /// <summary>
        /// Moves a UI element clear of a screen notch: by offset to the right (horizontal) or down,
        /// when the safe area leaves a border on that side.
        /// </summary>
        public static void Adaptive(GameObject gameObject, bool horizontal, float offset)
        {
            var safeArea = Screen.safeArea;
            bool notch = horizontal ? safeArea.x > 0 : safeArea.yMax < Screen.height;
            if (!notch) return;
            var rectTransform = gameObject.GetComponent<RectTransform>();
            rectTransform.anchoredPosition += horizontal ? new Vector2(offset, 0) : new Vector2(0, -offset);
        }
    }
}
