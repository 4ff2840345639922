using System.Collections.Generic;
using UtilityTools;
using UnityEngine;
using UtilityTools.Project.Base;

namespace MathStartNum
{
    /// <summary>
    /// 拼图资源对象
    /// </summary>
    public class PuzzleResources : MonoSingleton<PuzzleResources>
    {
        /// <summary>
        /// 拼图资源 图集
        /// </summary>
        public GameObjectInfo spriteObjectInfo;

        /// <summary>
        /// 拼图数字资源
        /// </summary>
        public GameObjectInfo NumberObjectInfo;

        /// <summary>
        /// 贴纸预设体
        /// </summary>
        public GameObjectInfo TipStarEffectPrefabInfo;

        /// <summary>
        /// 特效预设体
        /// </summary>
        public GameObjectInfo EffectPrefabInfo;

        /// <summary>
        /// 拼图背景图
        /// </summary>
        public TextureInfoNoDesc PuzzleBackTextureInfo;

        /// <summary>
        /// 主题图片
        /// </summary>
        public List<TextureInfoNoDesc> LevelTextureInfos;
    }

}
