using UnityEngine;

namespace UtilityTools
{
    public static class UIUtility
    {
        public static void SetUIActive(GameObject gameObject, bool isActive)
        {
            if (gameObject.activeSelf != isActive) gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Places rectTransform at a screen position seen through camera.
        /// </summary>
        public static void SetUIPosition(this Vector2 screenPosition, RectTransform rectTransform, Camera camera)
        {
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, screenPosition, camera, out var worldPosition))
            {
                rectTransform.position = worldPosition;
            }
        }

        /// <summary>
        /// Sets the distances of the edges from the anchors: left, right, top, bottom.
        /// </summary>
        public static void SetOffset(this RectTransform rectTransform, float left, float right, float top, float bottom)
        {
            rectTransform.offsetMin = new Vector2(left, bottom);
            rectTransform.offsetMax = new Vector2(-right, -top);
        }

        public static void SetLocalZ(this Transform transform, float z)
        {
            var position = transform.localPosition;
            position.z = z;
            transform.localPosition = position;
        }
    }
}
