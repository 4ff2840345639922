/*
 * Component holding float values, both as entries labelled by Desc and as a plain unlabelled list.
 */
namespace UtilityTools
{
    /// <summary>
    /// 组件 - Float
    /// </summary>
    public sealed class FloatInfo : BaseTypeInfo
    {
        [System.Serializable]
        public class Information : BaseInformation
        {
            public float Info;
        }

        public System.Collections.Generic.List<Information> Infos;

        public System.Collections.Generic.List<float> InfosNoDes;

        #region 有描述信息方式

        /// <summary>
        /// A linear scan with an exact, case-sensitive match. An unknown desc logs an error and
        /// returns -1, the same value a stored -1 gives.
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

        #endregion
    }
}
