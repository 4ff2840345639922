using UnityEngine;
using System.Collections.Generic;
using System;

namespace UtilityTools
{
    /// <summary>
    /// 更新方法管理器.
    /// </summary>
    public class UpdateActionManager : MonoBehaviour
    {
        /// <summary>
        /// 单例对象.
        /// </summary>
        private static UpdateActionManager _instance;

        /// <summary>
        /// 方法列表.
        /// </summary>
        private List<Action<float>> _actionList = new List<Action<float>>();

        /// <summary>
        /// 经过的时间.
        /// </summary>
        private float _time;

        /// <summary>
        /// 单例对象.
        /// </summary>
        public static UpdateActionManager Instance
        {
            get
            {
                // Created on first access and not marked to survive scene loads, so the list goes
                // with its object.
                if (_instance == null)
                {
                    _instance = new GameObject("UpdateActionManager").AddComponent<UpdateActionManager>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 添加一个方法.
        /// </summary>
        /// <param name="action">需要执行的方法，Update不能传递<see cref="MonoBehaviour.Update"/>方法.</param>
        public void AddAction(Action<float> action)
        {
            _actionList.Add(action);
        }

        /// <summary>
        /// 删除一个方法.
        /// </summary>
        /// <param name="action">需要删除的方法.</param>
        public void RemoveAction(Action<float> action)
        {
            // Removes only the first match, so a delegate added twice still runs once per frame.
            _actionList.Remove(action);
        }

        private void Update()
        {
            _time = Time.deltaTime;
            // Walks a copy backwards, skipping actions removed during the loop; actions added
            // during the loop wait a frame.
            var actions = _actionList.ToArray();
            for (int i = actions.Length - 1; i >= 0; i--)
            {
                if (_actionList.Contains(actions[i])) actions[i](_time);
            }
        }

        private void OnDestroy()
        {
            // Lets the next Instance access build a fresh manager.
            _instance = null;
        }
    }
}
