/*
 * Asset that maps each PicType to its sprite list; PicLabel.Init picks sprites from it by level
 * name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MathStartNum
{
    [CreateAssetMenu(menuName = "创建图片", fileName = "图片配置")]
    public class SelectPicConfigScritpsable : ScriptableObject
    {
        public List<PicClass> PicClassList;
    }

    [System.Serializable]
    public class PicClass
    {
        public PicType CurrentPicType;

        public List<Sprite> Sprites;

    }

}
