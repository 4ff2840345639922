/*
 * Serializable pairing of a Color with a Material.
 */
using UnityEngine;

namespace MathStartNum
{
    [System.Serializable]
    public class ColorMaterial
    {
        public Color CurColor;
        public Material CurMaterial;
    }
}
