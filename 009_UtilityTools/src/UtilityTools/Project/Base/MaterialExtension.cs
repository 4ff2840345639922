/*
 * Fades the alpha of a named material color from one value to another and keeps the other channels
 * as read at the start. The tween's id is the material, so the tween can be killed through that
 * material.
 */
using DG.Tweening;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public static class MaterialExtension
    {
        public static Tween DOFade(this Material material, string property, float from,float to,float duration)
        {
            var color = material.GetColor(property);
            color.a = from;
            material.SetColor(property, color);
            return DOVirtual.Float(from, to, duration, (n) =>
            {
                color.a = n;
                material.SetColor(property, color);
            }).SetId(material);
        }
    }
}
