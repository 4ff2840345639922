/*
 * Extensions that find a MaterialInfo entry by desc and read or apply its material array. The
 * lookup returns null without logging when nothing matches, and GetMaterials then throws when it
 * reads Materials.
 */
using UnityEngine;

namespace UtilityTools
{
    public static class MaterialExtension
    {
        public static MaterialInfo.Information GetMaterialInformation(this MaterialInfo materialInfo, string desc)
        {
            return materialInfo._list.Find(n => n.desc == desc);
        }

        public static Material[] GetMaterials(this MaterialInfo materialInfo, string desc)
        {
            return GetMaterialInformation(materialInfo, desc).Materials;
        }

        public static void SetMaterials(this MaterialInfo materialInfo, string desc)
        {
            materialInfo.Set(desc);
        }
    }
}
