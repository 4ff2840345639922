/*
 * Loads configuration assets by joining HeadPath with fixed asset file names. Most getters load
 * the asset on each call, but poetry lookups by name go through the cached PoetryConfigModel
 * instead.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public static class ConfigManager
    {
        public static readonly string HeadPath = "Assets/Resources/Config/";

        public static T Load<T>(string path) where T : Object
        {
            return RM.Resources.Load<T>(path, new[] { ".asset" });
        }

        public static BuildInSceneConfig GetBuildInSceneConfig()
        {
            return Load<BuildInSceneConfig>(HeadPath + "打包到项目中的场景配置.asset");
        }

        public static AnimationCurve GetAnimationCurve(string desc)
        {
            // If no entry has this Desc, Find returns null and reading AnimationCurve throws, so
            // desc must match an entry in the asset.
            return Load<AnimationCurveDataConfig>(HeadPath + "动画曲线.asset")
                .AnimationCurveDatas.Find(n => n.Desc == desc).AnimationCurve;
        }

        public static AncientPoetryData GetAncientPoetryData(string ancientPoetryName)
        {
            return CommonConfigData.PoetryConfigModel.GetAncientPoetryData(ancientPoetryName);
        }

        /// <summary>
        /// Returns the list held by the loaded asset, so callers that change it change the asset's
        /// data.
        /// </summary>
        public static List<AncientPoetryData> GetAncientPoetryDatas()
        {
            return Load<AncientPoetryDataConfig>(HeadPath + "古诗学习配置.asset").AncientPoetryDatas;
        }
    }
}
