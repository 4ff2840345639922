/*
 * Transform extensions that find a LocalPositionEulerAngles entry by desc or apply one. They need
 * that component on the same GameObject, and the lookup returns null without logging when nothing
 * matches.
 */
using UnityEngine;

namespace UtilityTools
{
    public static class LocalPositionEulerAnglesExtension
    {
        public static LocalPositionEulerAngles.Information GetLocalPositionEulerAnglesInformation(this Transform tf, string desc)
        {
            return tf.GetComponent<LocalPositionEulerAngles>()._list.Find(n => n.desc == desc);
        }

        public static void SetLocalPositionEulerAngles(this Transform tf, string desc)
        {
            tf.GetComponent<LocalPositionEulerAngles>().Set(desc);
        }
    }
}
