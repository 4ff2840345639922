/*
 * Transform helpers that find a JBoxCollider entry by desc or switch to it through the component's
 * Set.
 */
using UnityEngine;

namespace UtilityTools
{
    public static class JBoxColliderExtension
    {
        /// <summary>
        /// 获取对应描述的JBoxCollider
        /// </summary>
        /// <param name="tf">BoxCollider</param>
        /// <param name="desc">描述信息</param>
        /// <returns></returns>
        public static JBoxCollider.Information GetBoxColliderInformation(this Transform tf, string desc)
        {
            // Returns null when no entry's desc matches, and throws when the transform has no
            // JBoxCollider.
            return tf.GetComponent<JBoxCollider>()._list.Find(n => n.desc == desc);
        }

        /// <summary>
        /// 切换到目标JBoxCollider
        /// </summary>
        /// <param name="tf">boxCollider</param>
        /// <param name="desc">描述信息</param>
        public static void SetBoxCollider(this Transform tf, string desc)
        {
            tf.GetComponent<JBoxCollider>().Set(desc);
        }
    }
}
