/*
 * Component holding textures as entries labelled by Desc plus an unlabelled list; only the
 * labelled entries are searched here.
 */
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 组件 - Texture
    /// </summary>
    public sealed class TextureInfo : BaseTypeInfo
    {
        [System.Serializable]
        public class Information : BaseInformation
        {
            public Texture Info;
        }

        public System.Collections.Generic.List<Information> Infos;

        public System.Collections.Generic.List<Texture> InfosNoDes;

        #region 有描述信息方式

        /// <summary>
        /// The first exact Desc match wins; a miss logs an error and returns null.
        /// </summary>
        public Texture GetInfoByDesc(string desc)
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
    }
}
