/*
 * Component holding unlabelled textures, found by part of the texture's name.
 */
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// 组件 - Texture 无描述
    /// </summary>
    public sealed class TextureInfoNoDesc : BaseTypeInfo
    {
        public System.Collections.Generic.List<Texture> Infos;

        /// <summary>
        /// 根据物体Name,返回Texture
        /// </summary>
        /// <param name="objName"></param>
        /// <returns></returns>
        public Texture GetInfoByObjName(string objName)
        {
            // A case-sensitive substring test in list order: "icon" returns "icon_big" if it comes
            // before "icon". A miss logs an error and returns null.
            for (var i = 0; i < Infos.Count; i++)
            {
                if (Infos[i].name.Contains(objName))
                {
                    return Infos[i];
                }
            }

            DebugBuild.LogError("没有找到" + objName + "对应的Info");
            return null;
        }
    }
}
