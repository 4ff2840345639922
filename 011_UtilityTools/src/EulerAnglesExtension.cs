/*
 * Transform helpers that find an EulerAngles entry by desc or apply it through Set.
 */
using UnityEngine;

namespace UtilityTools
{
    public static class EulerAnglesExtension
    {
        public static EulerAngles.Information GetEulerAnglesInformation(this Transform tf, string desc)
        {
            return tf.GetComponent<EulerAngles>()._list.Find(n => n.desc == desc);
        }

        public static Vector3 GetEulerAngles(this Transform tf, string desc)
        {
            // An unknown desc makes Find return null, so this throws instead of returning a
            // default.
            return tf.GetEulerAnglesInformation(desc).eulerAngles;
        }

        public static void SetEulerAngles(this Transform tf, string desc)
        {
            tf.GetComponent<EulerAngles>().Set(desc);
        }
    }
}
