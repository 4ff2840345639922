/*
 * Component holding Vector3 values labelled by Desc. Its lookups return object, so a found vector
 * comes back boxed and the caller must unbox it.
 */
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 组件 - Vector3
    /// </summary>
    public sealed class Vector3Info : BaseTypeInfo, IBaseTypeInfo
    {
        [System.Serializable]
        public class Information : BaseInformation
        {
            public Vector3 Info;
        }

        public System.Collections.Generic.List<Information> Infos;

        public System.Collections.Generic.List<Vector3> InfosNoDes;

        private System.Collections.Generic.List<Vector3> _vectors;

        #region 无描述信息方式

        /// <summary>
        /// Vector3没有Name,始终返回null
        /// </summary>
        /// <param name="objName"></param>
        /// <returns></returns>
        public object GetNoDesInfoByObjName(string objName)
        {
            DebugBuild.LogError("Vector3没有Name");
            return null;
        }

        #endregion

        #region 有描述信息方式

        /// <summary>
        /// 根据描述信息,返回Vector3
        /// </summary>
        /// <param name="desc"></param>
        /// <returns></returns>
        public object GetInfoByDesc(string desc)
        {
            // A found value is boxed into object. A miss logs and returns null, so check for null
            // before casting to Vector3, because unboxing null throws.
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
    }
}
