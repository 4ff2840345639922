using UnityEngine;

namespace Talmenix.Uno.Lib
{
    public static class ScrollHelper
    {
        public static float GetScrollValFromVector2(Vector2 vector2)
        {
            // Only one axis is expected to be non-zero, so the sum gives that axis's value.
            return vector2.x + vector2.y;
        }

        /// <summary>
        /// 弹性效果：弹性系数 [0f,1f]
        /// </summary>
        /// <param name="val"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="pow"></param>
        /// <returns></returns>
        public static float GetElasticFactor(float val, float min, float max, float pow = 0.5f)
        {
            // With val at the soft limit this gives 0, and at the hard limit 1. A quarter of the
            // way gives 0.5 when pow is 0.5. min must differ from max.
            return Mathf.Pow((val - min) / (max - min), pow);
        }
    }
}
