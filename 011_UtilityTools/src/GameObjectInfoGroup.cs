/*
 * Gathers the GameObjectInfo components on this object at Awake and finds one by its
 * component-level Desc.
 */
using System.Linq;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 组件 - GameObject信息集合
    /// </summary>
    public class GameObjectInfoGroup : MonoBehaviour
    {
        private System.Collections.Generic.List<GameObjectInfo> _gameObjectInfos;

        public void Awake()
        {
            _gameObjectInfos = this.GetComponents<GameObjectInfo>().ToList();
        }

        public GameObjectInfo GetGameObjectInfoByDesc(string desc)
        {
            // Returns null on a miss; before Awake has run the list is null and this throws.
            return _gameObjectInfos.Find(info => info.Desc == desc);
        }
    }
}
