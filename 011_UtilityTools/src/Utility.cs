using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UtilityTools
{
    public static class Utility
    {
        /// <summary>
        /// The same flag as DebugBuild.isDebugBuild under a second name.
        /// </summary>
        public static bool IsDebugBuild
        {
            get => DebugBuild.isDebugBuild;
            set => DebugBuild.isDebugBuild = value;
        }

        /// <summary>
        /// True when a UI raycast at the pointer hits something.
        /// </summary>
        public static bool IsPointerOverUIObject()
        {
            var eventSystem = EventSystem.current;
            if (eventSystem == null) return false;
            var results = new List<RaycastResult>();
            eventSystem.RaycastAll(new PointerEventData(eventSystem) { position = Input.mousePosition }, results);
            return results.Count > 0;
        }
    }
}
