using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;

namespace UtilityTools
{
    /// <summary>
    /// 通知管理类
    /// </summary>
    public class NotificationManagerUtility
    {
    }

    /// <summary>
    /// 通知管理类,用于跨层级，跨脚本 事件监听与分发 ，管理心的方法是NotificationManager
    /// </summary>
    /// <typeparam name="T0">事件类型</typeparam>
    /// <typeparam name="T1">参数1类型</typeparam>
    /// <typeparam name="T2">参数2类型</typeparam>
    public class NotificationManager<T0, T1, T2>
    {
        /// <summary>
        /// Static per closed generic type, so each combination of T0, T1, T2 has its own manager.
        /// </summary>
        static NotificationManager<T0, T1, T2> _instance;

        /// <summary>
        /// 事件存储字典
        /// </summary>
        private Dictionary<T0, MyEvent> _eventDictionary = new Dictionary<T0, MyEvent>();
        /// <summary>
        /// 标记一下是否是第一次添加事件,用于只在第一次添加事件时自动清空字典
        /// </summary>
        private bool _isFirstAdd = true;

        /// <summary>
        /// 控制 默认是跨场景清楚所有事件，如果为true就是手动管控不移除何时移除事件监听
        /// </summary>
        public bool CanCrossScene = false;

        /// <summary>
        /// 单例
        /// </summary>
        public static NotificationManager<T0, T1, T2> Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NotificationManager<T0, T1, T2>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 添加监听
        /// </summary>
        /// <param name="eventKey">事件key</param>
        /// <param name="action">事件方法</param>
        public void AddEventListener(T0 eventKey, UnityAction<T0, T1, T2> action)
        {
            // CanCrossScene is read only on the first add, so it must be set before any listener
            // is registered.
            RemoveAllBySceneUnload();
            //没有key就创建一个
            if (!HasEvent(eventKey))
            {
                MyEvent thisEvent = new MyEvent();
                thisEvent.AddListener(action);
                _eventDictionary.Add(eventKey, thisEvent);
            }
            else//有key 添加
            {
                _eventDictionary[eventKey].AddListener(action);
            }
        }

        /// <summary>
        /// 添加所有枚举T0
        /// </summary>
        /// <param name="action"></param>
        public void AddEventListenerAll(UnityAction<T0, T1, T2> action)
        {
            if (typeof(T0).IsEnum)
            {

                // A non-enum T0 does nothing. Enum names that share a value parse to the same key,
                // so that key gets AddListener once per name.
                string[] names = Enum.GetNames(typeof(T0));

                foreach (var name in names)
                {
                    AddEventListener((T0)Enum.Parse(typeof(T0), name), action);
                };
            }
        }

        /// <summary>
        /// 事件分发
        /// </summary>
        /// <param name="eventKey">事件key</param>
        /// <param name="data1">参数1</param>
        /// <param name="data2">参数2</param>
        public void DispatchEvent(T0 eventKey, T1 data1, T2 data2)
        {
            // A key with no event only logs a warning; nothing throws.
            if (!HasEvent(eventKey))
            {
                DebugBuild.LogWarning("DispatchEvent无监听发送  eventKey:" + eventKey + "   data1:" + data1 + "   data2:" + data2);
                return;
            }
            DebugBuild.Log("DispatchEvent  eventKey:" + eventKey + "   data1:" + data1 + "   data2:" + data2);
            _eventDictionary[eventKey].Invoke(eventKey, data1, data2);
        }

        /// <summary>
        /// 移除事件方法
        /// </summary>
        /// <param name="eventKey">事件key</param>
        public void RemoveEvent(T0 eventKey)
        {
            if (!HasEvent(eventKey))
            {
                return;
            }
            _eventDictionary[eventKey] = null;
            // Drops every listener for the key at once.
            _eventDictionary.Remove(eventKey);
        }

        /// <summary>
        /// 移除某个事件监听
        /// </summary>
        /// <param name="eventKey">事件key</param>
        /// <param name="action">事件方法</param>
        public void RemoveEventListener(T0 eventKey, UnityAction<T0, T1, T2> action)
        {
            if (!HasEvent(eventKey))
            {
                return;
            }
            // The key stays even after its last listener is removed, so dispatch still finds it.
            _eventDictionary[eventKey].RemoveListener(action);
        }

        /// <summary>
        ///  清除所有事件
        /// </summary>
        public void RemoveAllEvent()
        {
            // The next Instance access builds a fresh manager. A reference kept to this one finds
            // no listeners left.
            _eventDictionary.Clear();
            _instance = null;
        }

        /// <summary>
        /// 判断是否有某个事件
        /// </summary>
        /// <param name="eventKey">事件key</param>
        /// <returns></returns>
        private bool HasEvent(T0 eventKey)
        {
            // Dictionary throws on a null key, so eventKey must not be null.
            return _eventDictionary.ContainsKey(eventKey);
        }

        /// <summary>
        /// 场景被卸载 移除所有事件
        /// </summary>
        void RemoveAllBySceneUnload()
        {
            if (_isFirstAdd)
            {
                _isFirstAdd = false;
                if (!CanCrossScene)
                {
                    // Clears this manager only while it is still the current one, so a newer
                    // manager survives later unloads.
                    UnityEngine.SceneManagement.SceneManager.sceneUnloaded += arg0 => { if (_instance == this) RemoveAllEvent(); };
                }
            }
        }

        /// <summary>
        /// The three-argument UnityEvent is abstract, so a concrete subclass is needed to create
        /// events.
        /// </summary>
        private class MyEvent : UnityEvent<T0, T1, T2> { }
    }

    /// <summary>
    /// 通知管理类,用于跨层级，跨脚本 事件监听与分发 ，管理心的方法是NotificationManager
    /// </summary>
    /// <typeparam name="T0">事件类型</typeparam>
    /// <typeparam name="T1">参数1类型</typeparam>
    /// <typeparam name="T2">参数2类型</typeparam>
    /// <typeparam name="T3">参数3类型</typeparam>
    public class NotificationManager<T0, T1, T2, T3>
    {
        /// <summary>
        /// Static per closed generic type, so each T0 to T3 combination has its own manager.
        /// </summary>
        static NotificationManager<T0, T1, T2, T3> _instance;

        /// <summary>
        /// 事件存储字典
        /// </summary>
        private Dictionary<T0, MyEvent> _eventDictionary = new Dictionary<T0, MyEvent>();
        /// <summary>
        /// 标记一下是否是第一次添加事件,用于只在第一次添加事件时自动清空字典
        /// </summary>
        private bool _isFirstAdd = true;

        /// <summary>
        /// 控制 默认是跨场景清楚所有事件，如果为true就是手动管控不移除何时移除事件监听
        /// </summary>
        public bool CanCrossScene = false;

        /// <summary>
        /// 单例
        /// </summary>
        public static NotificationManager<T0, T1, T2, T3> Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NotificationManager<T0, T1, T2, T3>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 添加监听
        /// </summary>
        /// <param name="eventKey">事件key</param>
        /// <param name="action">事件方法</param>
        public void AddEventListener(T0 eventKey, UnityAction<T0, T1, T2, T3> action)
        {
            // CanCrossScene is read only on the first add; set it before registering any listener.
            RemoveAllBySceneUnload();
            //没有key就创建一个
            if (!HasEvent(eventKey))
            {
                MyEvent thisEvent = new MyEvent();
                thisEvent.AddListener(action);
                _eventDictionary.Add(eventKey, thisEvent);
            }
            else//有key 添加
            {
                _eventDictionary[eventKey].AddListener(action);
            }
        }

        /// <summary>
        /// 添加所有枚举T0
        /// </summary>
        /// <param name="action"></param>
        public void AddEventListenerAll(UnityAction<T0, T1, T2, T3> action)
        {
            if (typeof(T0).IsEnum)
            {

                // A non-enum T0 does nothing. Enum names sharing a value call AddListener on the
                // same key once per name.
                string[] names = Enum.GetNames(typeof(T0));

                foreach (var name in names)
                {
                    AddEventListener((T0)Enum.Parse(typeof(T0), name), action);
                };
            }
        }

        /// <summary>
        /// 事件分发
        /// </summary>
        /// <param name="eventKey">事件key</param>
        /// <param name="data1">参数1</param>
        /// <param name="data2">参数2</param>
        /// <param name="data3">参数3</param>
        public void DispatchEvent(T0 eventKey, T1 data1, T2 data2, T3 data3)
        {
            // A missing key only logs a warning.
            if (!HasEvent(eventKey))
            {
                DebugBuild.LogWarning("DispatchEvent无监听发送  eventKey:" + eventKey + "   data1:" + data1 + "   data2:" + data2 + "   data3:" + data3);
                return;
            }
            DebugBuild.Log("DispatchEvent  eventKey:" + eventKey + "   data1:" + data1 + "   data2:" + data2 + "   data3:" + data3);
            _eventDictionary[eventKey].Invoke(eventKey, data1, data2, data3);
        }

        /// <summary>
        /// 移除事件方法
        /// </summary>
        /// <param name="eventKey">事件key</param>
        public void RemoveEvent(T0 eventKey)
        {
            if (!HasEvent(eventKey))
            {
                return;
            }
            _eventDictionary[eventKey] = null;
            _eventDictionary.Remove(eventKey);
        }

        /// <summary>
        /// 移除某个事件监听
        /// </summary>
        /// <param name="eventKey">事件key</param>
        /// <param name="action">事件方法</param>
        public void RemoveEventListener(T0 eventKey, UnityAction<T0, T1, T2, T3> action)
        {
            if (!HasEvent(eventKey))
            {
                return;
            }
            // The key stays after its last listener goes, so dispatch still finds it.
            _eventDictionary[eventKey].RemoveListener(action);
        }

        /// <summary>
        ///  清除所有事件
        /// </summary>
        public void RemoveAllEvent()
        {
            // A fresh manager is built on the next Instance access. A kept reference to this one
            // finds no listeners.
            _eventDictionary.Clear();
            _instance = null;
        }

        /// <summary>
        /// 判断是否有某个事件
        /// </summary>
        /// <param name="eventKey">事件key</param>
        /// <returns></returns>
        private bool HasEvent(T0 eventKey)
        {
            // Dictionary throws on a null key, so eventKey must not be null.
            return _eventDictionary.ContainsKey(eventKey);
        }

        /// <summary>
        /// 场景被卸载 移除所有事件
        /// </summary>
        void RemoveAllBySceneUnload()
        {
            if (_isFirstAdd)
            {
                _isFirstAdd = false;
                if (!CanCrossScene)
                {
                    // Clears this manager only while it is still the current one, so a newer
                    // manager survives later unloads.
                    UnityEngine.SceneManagement.SceneManager.sceneUnloaded += arg0 => { if (_instance == this) RemoveAllEvent(); };
                }
            }
        }

        /// <summary>
        /// The four-argument UnityEvent is abstract, hence this subclass.
        /// </summary>
        private class MyEvent : UnityEvent<T0, T1, T2, T3> { }
    }
}
