/*
 * Component holding float values labelled by Desc, looked up by exact match.
 */
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 组件 - 自定义通用字段,引用类型和值类型都可
    /// </summary>
    public sealed class CommonObjectInfo : BaseTypeInfo
    {
        [System.Serializable]
        public class Information : BaseInformation
        {
            public float Info;
        }

        public System.Collections.Generic.List<Information> Infos;

        /// <summary>
        /// The first exact match wins. On a miss it logs an error and returns -1, which looks the
        /// same as a stored -1.
        /// </summary>
        public float GetInfoByDesc(string desc)
        {
            for (int i = 0; i < Infos.Count; i++)
            {
                if (desc == Infos[i].Desc)
                {
                    return Infos[i].Info;
                }
            }
            DebugBuild.LogError("没有找到" + desc + "对应的Info");
            return -1;
        }
    }
}
