/*
 * Base for popup tip boxes: destroying the object runs the callback registered with OnClose, and
 * subclasses call OpenSettings to open the system settings screen.
 */
using System;
using Talmenix.Uno.Internal;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class BaseBoxTip : MonoBehaviour
    {
        public const string ACTION_SETTINGS = "android.settings.SETTINGS";

        private Action _closeAction;

        /// <summary>
        /// Keeps a single callback, so a later call replaces the earlier one.
        /// </summary>
        public void OnClose(Action closeAction)
        {
            _closeAction = closeAction;
        }

        protected virtual void OnDestroy()
        {
            _closeAction?.Invoke();
        }

        protected void OpenSettings()
        {
            if (Application.isEditor)
            {
                return;
            }
            Activity.StartActivity(ACTION_SETTINGS);
        }
    }
}
