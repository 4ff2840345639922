using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UtilityTools
{
    /// <summary>
    /// Calls its action with the object when the object is clicked (pressed and released on it).
    /// </summary>
    public class ClickEvent : MonoBehaviour, IPointerClickHandler
    {
        private Action<GameObject, ClickEvent> _action;
        private bool _once;

        public ClickEvent SetAction(Action<GameObject, ClickEvent> action)
        {
            _action = action;
            _once = false;
            return this;
        }

        /// <summary>
        /// The action runs on the next click only.
        /// </summary>
        public ClickEvent Once()
        {
            _once = true;
            return this;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            var action = _action;
            if (_once) _action = null;
            action?.Invoke(gameObject, this);
        }
    }

    public static class ClickEventExtension
    {
        /// <summary>
        /// Adds a ClickEvent; with reuse, the one already on the object is taken instead.
        /// </summary>
        public static ClickEvent AddClickEvent(this GameObject gameObject, bool reuse = false)
        {
            var clickEvent = reuse ? gameObject.GetComponent<ClickEvent>() : null;
            return clickEvent != null ? clickEvent : gameObject.AddComponent<ClickEvent>();
        }
    }
}
