/*
 * Component holding animator controllers as entries labelled by Desc and as an unlabelled list.
 * Controllers can be looked up by desc or by part of the controller's name, and the two sets can
 * be returned together in one list.
 */
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 组件 - RuntimeAnimatorController
    /// </summary>
    public sealed class RuntimeAnimatorControllerInfo : BaseTypeInfo
    {
        [System.Serializable]
        public class Information : BaseInformation
        {
            public RuntimeAnimatorController Info;
        }

        public System.Collections.Generic.List<Information> Infos;

        public System.Collections.Generic.List<RuntimeAnimatorController> InfosNoDes;

        /// <summary>
        /// Reused by GetAllObjects so repeated calls do not allocate.
        /// </summary>
        private System.Collections.Generic.List<RuntimeAnimatorController> _components;

        #region 有描述信息方式

        /// <summary>
        /// An exact Desc match where the first entry wins; a miss logs an error and returns null.
        /// </summary>
        public RuntimeAnimatorController GetInfoByDesc(string desc)
        {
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

        #region 无描述信息方式

        /// <summary>
        /// 根据物体Name,返回RuntimeAnimatorController
        /// </summary>
        /// <param name="objName"></param>
        /// <returns></returns>
        public RuntimeAnimatorController GetNoDesInfoByObjName(string objName)
        {
            // Contains is a case-sensitive substring test, so "Run" matches a controller named
            // "PlayerRun". The first hit in list order is returned; a miss logs and returns null.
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

        /// <summary>
        /// 返回所有的RuntimeAnimatorController
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.List<RuntimeAnimatorController> GetAllObjects()
        {
            if (_components == null)
            {
                _components = new System.Collections.Generic.List<RuntimeAnimatorController>();
            }

            // The same list is cleared and refilled on each call, so copy it if an earlier result
            // must survive. Labelled entries come first, then InfosNoDes: 1 entry plus 2
            // controllers give 3 items.
            _components.Clear();
            for (var i = 0; i < Infos.Count; i++)
            {
                _components.Add(Infos[i].Info);
            }

            _components.AddRange(InfosNoDes);
            return _components;
        }

        #endregion
    }
}
