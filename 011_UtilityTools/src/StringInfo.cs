/*
 * Component holding strings labelled by Desc, read through GetInfoByDesc.
 */
namespace UtilityTools
{
    /// <summary>
    /// 组件 - string
    /// </summary>
    public sealed class StringInfo : BaseTypeInfo
    {
        [System.Serializable]
        public class Information : BaseInformation
        {
            public string Info;
        }

        public System.Collections.Generic.List<Information> Infos;

        #region 有描述信息方式

        /// <summary>
        /// 根据描述信息,返回string
        /// </summary>
        /// <param name="desc"></param>
        /// <returns></returns>
        public string GetInfoByDesc(string desc)
        {
            // The first exact match wins. A miss logs an error and returns string.Empty rather
            // than null, which cannot be told apart from a stored empty string.
            for (int i = 0; i < Infos.Count; i++)
            {
                if (desc == Infos[i].Desc)
                {
                    return Infos[i].Info;
                }
            }

            DebugBuild.LogError("没有找到" + desc + "对应的Info");
            return string.Empty;
        }

        #endregion
    }
}
