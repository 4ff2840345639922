/*
 * Holds Addressables asset references, both as entries labelled by Desc and as an unlabelled list.
 * Only the labelled entries can be searched here.
 */
using System.Collections.Generic;
using UnityEngine.AddressableAssets;

namespace UtilityTools
{
    /// <summary>
    /// 组件 - UnityObject
    /// </summary>
    public sealed class AssetReferenceInfo : BaseTypeInfo
    {
        [System.Serializable]
        public class Information : BaseInformation
        {
            public AssetReference Info;
        }

        private List<AssetReference> _assetReferences;

        public List<Information> Infos;

        public List<AssetReference> InfosNoDes;

        #region 有描述信息方式

        /// <summary>
        /// Returns the first entry whose Desc equals desc exactly. On a miss it logs an error and
        /// returns null, so callers must check the result.
        /// </summary>
        public AssetReference GetInfoByDesc(string desc)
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
