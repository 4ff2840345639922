using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UtilityTools
{
    /// <summary>
    /// Calls its action with the object when a pointer goes down on it, while enabled.
    /// </summary>
    public class DownEvent : MonoBehaviour, IPointerDownHandler
    {
        private Action<GameObject, DownEvent> _action;

        public DownEvent SetAction(Action<GameObject, DownEvent> action)
        {
            _action = action;
            return this;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (enabled) _action?.Invoke(gameObject, this);
        }
    }

    public static class DownEventExtension
    {
        /// <summary>
        /// The DownEvent on the object, added if there is none.
        /// </summary>
        public static DownEvent AddDownEvent(this GameObject gameObject)
        {
            var downEvent = gameObject.GetComponent<DownEvent>();
            return downEvent != null ? downEvent : gameObject.AddComponent<DownEvent>();
        }
    }
}
