/*
 * Component keeping GameObject references two ways: as entries labelled by Desc and as an
 * unlabelled list. Objects can be looked up by desc or by part of their name, and the two sets can
 * be returned together in one list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 组件 - GameObject
    /// </summary>
    public sealed class GameObjectInfo : BaseTypeInfo
    {
        [System.Serializable]
        public class Information : BaseInformation
        {
            public GameObject Info;
        }

        public List<Information> Infos;

        public List<GameObject> InfosNoDes;

        /// <summary>
        /// Reused by GetAllObjects so repeated calls do not allocate a new list.
        /// </summary>
        private List<GameObject> _gameObjects;

        #region 无描述信息方式

        /// <summary>
        /// 根据物体Name,返回GameObject
        /// </summary>
        /// <param name="objName"></param>
        /// <returns></returns>
        public GameObject GetNoDesInfoByObjName(string objName)
        {
            // A case-sensitive substring test, first hit in list order: "Door" returns an object
            // named "BackDoor" if it comes before "Door". On a miss it logs and returns null.
            for (var i = 0; i < InfosNoDes.Count; i++)
            {
                if (InfosNoDes[i].name.Contains(objName))
                {
                    return InfosNoDes[i];
                }
            }

            DebugBuild.LogError("没有找到" + objName + "对应的Info");
            return null;
        }

        #endregion

        #region 有描述信息方式

        /// <summary>
        /// 根据描述信息,返回GameObject
        /// </summary>
        /// <param name="desc"></param>
        /// <returns></returns>
        public GameObject GetInfoByDesc(string desc)
        {
            // An exact Desc match where the first entry wins; an unknown desc logs an error and
            // returns null.
            for (int i = 0; i < Infos.Count; i++)
            {
                if (desc == Infos[i].Desc)
                {
                    return Infos[i].Info;
                }
            }

            DebugBuild.LogError("没有找到" + desc + "对应的Info");
            return null;
        }

        #endregion

        #region 无描述信息方式(先留着，可能会需要)

        /// <summary>
        /// 返回所有的GameObject
        /// </summary>
        /// <returns></returns>
        public List<GameObject> GetAllObjects()
        {
            if (_gameObjects == null)
            {
                _gameObjects = new List<GameObject>();
            }

            // Clears and refills the same list on every call, so a result returned earlier changes
            // too. Labelled entries come first, then InfosNoDes: 2 entries and 3 objects give 5
            // items in that order.
            _gameObjects.Clear();
            for (var i = 0; i < Infos.Count; i++)
            {
                _gameObjects.Add(Infos[i].Info);
            }

            _gameObjects.AddRange(InfosNoDes);
            return _gameObjects;
        }

        #endregion
    }
}
