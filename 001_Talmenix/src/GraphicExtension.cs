/*
 * Sets a UI Graphic's color from separate channels, with alpha defaulting to fully opaque.
 */
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
namespace Talmenix {
    public static class GraphicExtension {
        public static void SetColor(this Graphic graphic, float r, float g, float b, float a = 1f) {
            graphic.color = new Color(r, g, b, a);
        }
    }
}
