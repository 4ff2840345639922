using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UtilityTools
{
    /// <summary>
    /// 通知管理类,用于跨层级，跨脚本 事件监听与分发; 1-argument form of NotificationManager&lt;T0, T1, T2&gt;.
    /// </summary>
    public class NotificationManager<T0>
    {
        static NotificationManager<T0> _instance;

        private Dictionary<T0, MyEvent> _eventDictionary = new Dictionary<T0, MyEvent>();
        private bool _isFirstAdd = true;

        /// <summary>
        /// Read on the first add: false clears this manager when a scene is unloaded, unless a newer
        /// one has replaced it.
        /// </summary>
        public bool CanCrossScene = false;

        public static NotificationManager<T0> Instance => _instance ?? (_instance = new NotificationManager<T0>());

        public void AddEventListener(T0 eventKey, UnityAction<T0> action)
        {
            RemoveAllBySceneUnload();
            if (!_eventDictionary.ContainsKey(eventKey))
            {
                _eventDictionary.Add(eventKey, new MyEvent());
            }
            _eventDictionary[eventKey].AddListener(action);
        }

        public void DispatchEvent(T0 eventKey)
        {
            if (!_eventDictionary.ContainsKey(eventKey))
            {
                DebugBuild.LogWarning("DispatchEvent无监听发送  eventKey:" + eventKey);
                return;
            }
            DebugBuild.Log("DispatchEvent  eventKey:" + eventKey);
            _eventDictionary[eventKey].Invoke(eventKey);
        }

        public void RemoveEventListener(T0 eventKey, UnityAction<T0> action)
        {
            if (_eventDictionary.ContainsKey(eventKey))
            {
                _eventDictionary[eventKey].RemoveListener(action);
            }
        }

        /// <summary>
        /// 清除所有事件; the next Instance access builds a fresh manager.
        /// </summary>
        public void RemoveAllEvent()
        {
            _eventDictionary.Clear();
            _instance = null;
        }

        void RemoveAllBySceneUnload()
        {
            if (_isFirstAdd)
            {
                _isFirstAdd = false;
                if (!CanCrossScene)
                {
                    SceneManager.sceneUnloaded += scene => { if (_instance == this) RemoveAllEvent(); };
                }
            }
        }

        private class MyEvent : UnityEvent<T0> { }
    }

    /// <summary>
    /// 通知管理类,用于跨层级，跨脚本 事件监听与分发; 2-argument form of NotificationManager&lt;T0, T1, T2&gt;.
    /// </summary>
    public class NotificationManager<T0, T1>
    {
        static NotificationManager<T0, T1> _instance;

        private Dictionary<T0, MyEvent> _eventDictionary = new Dictionary<T0, MyEvent>();
        private bool _isFirstAdd = true;

        /// <summary>
        /// Read on the first add: false clears this manager when a scene is unloaded, unless a newer
        /// one has replaced it.
        /// </summary>
        public bool CanCrossScene = false;

        public static NotificationManager<T0, T1> Instance => _instance ?? (_instance = new NotificationManager<T0, T1>());

        public void AddEventListener(T0 eventKey, UnityAction<T0, T1> action)
        {
            RemoveAllBySceneUnload();
            if (!_eventDictionary.ContainsKey(eventKey))
            {
                _eventDictionary.Add(eventKey, new MyEvent());
            }
            _eventDictionary[eventKey].AddListener(action);
        }

        public void DispatchEvent(T0 eventKey, T1 data1)
        {
            if (!_eventDictionary.ContainsKey(eventKey))
            {
                DebugBuild.LogWarning("DispatchEvent无监听发送  eventKey:" + eventKey + "   data1:" + data1);
                return;
            }
            DebugBuild.Log("DispatchEvent  eventKey:" + eventKey + "   data1:" + data1);
            _eventDictionary[eventKey].Invoke(eventKey, data1);
        }

        public void RemoveEventListener(T0 eventKey, UnityAction<T0, T1> action)
        {
            if (_eventDictionary.ContainsKey(eventKey))
            {
                _eventDictionary[eventKey].RemoveListener(action);
            }
        }

        /// <summary>
        /// 清除所有事件; the next Instance access builds a fresh manager.
        /// </summary>
        public void RemoveAllEvent()
        {
            _eventDictionary.Clear();
            _instance = null;
        }

        void RemoveAllBySceneUnload()
        {
            if (_isFirstAdd)
            {
                _isFirstAdd = false;
                if (!CanCrossScene)
                {
                    SceneManager.sceneUnloaded += scene => { if (_instance == this) RemoveAllEvent(); };
                }
            }
        }

        private class MyEvent : UnityEvent<T0, T1> { }
    }
}
