using UnityEngine;

namespace Talmenix.Uno
{
    public static class ComponentExtension
    {
        /// <summary>
        /// The component's transform as a RectTransform; null when it is a plain Transform.
        /// </summary>
        public static RectTransform GetRectTransform(this Component component)
        {
            return component.transform as RectTransform;
        }
    }
}
