/*
 * Get returns the listener already on the object or adds one. Repeated calls therefore share one
 * component, and assigning onClick replaces the earlier handler.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UtilityTools
{
    /// <summary>
    /// Click callback on any object: EventTriggerListener.Get(go).onClick = handler.
    /// </summary>
    public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
    {
        public Action<GameObject> onClick;

        public static EventTriggerListener Get(GameObject gameObject)
        {
            var listener = gameObject.GetComponent<EventTriggerListener>();
            return listener != null ? listener : gameObject.AddComponent<EventTriggerListener>();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Fires only on a full click; with no handler set, nothing happens.
            onClick?.Invoke(gameObject);
        }
    }
}
