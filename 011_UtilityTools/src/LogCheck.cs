/*
 * Provides an on-screen log viewer. Show creates one persistent GameObject carrying the component.
 * Awake registers it as the static instance and hooks Unity's log callback. Log stores
 * colour-tagged entries, and OnGUI draws a toggle button plus a scrollable list of those entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UtilityTools
{
    public class LogCheck: MonoBehaviour
    {
        private List<string> _logList;
        private bool _open;
        private Vector2 _scrollPosition;
        /// <summary>
        /// Set in Awake; Show checks it so repeated calls create only one viewer object.
        /// </summary>
        private static LogCheck _instance;

        public static void Show()
        {
            if (_instance == null)
            {
                GameObject log = new GameObject("[LogCheck]");
                log.AddComponent<LogCheck>();
                DontDestroyOnLoad(log);
            }
        }

        void Awake()
        {
            _instance = this;
            _logList = new List<string>();
            // Subscribed once per component; messages logged before Show creates the viewer are
            // not captured.
            Application.logMessageReceived += Log;
        }

        void Log(string message, string stackTrace, LogType type)
        {
            string color = "white";
            if (type == LogType.Error)
            {
                color = "red";
            }
            else if (type == LogType.Warning)
            {
                color = "yellow";
            }
            _logList.Add($"<color={color}>" + type.ToString() + ":" + message + "\n stack: " + stackTrace + "</color>");
            // Keeps at most 30 entries: adding the 31st removes index 0, the oldest.
            if (_logList.Count > 30)
            {
                _logList.RemoveAt(0);
            }
        }
        
        void OnGUI()
        {
            if (!_open && GUI.Button(new Rect(0,Screen.height - 80,200,80), "Log:On"))
            {
                _open = true;
            }
            if (_open && GUI.Button(new Rect(0,Screen.height - 80,200,80), "Log:Off"))
            {
                _open = false;
            }
            if (!_open)
            {
                return;
            }
            GUI.Box(new Rect(0, 0, 500, Screen.height-80),"");
            _scrollPosition = GUILayout.BeginScrollView(_scrollPosition, false, true, GUILayout.Width(500), GUILayout.Height(Screen.height - 80));
            // Iterates backwards so the newest entry appears at the top of the scroll view.
            for (int i = _logList.Count-1; i >= 0; i--)
            {
                GUILayout.Label(_logList[i]);
            }
            GUILayout.EndScrollView();
        }
    }
}
