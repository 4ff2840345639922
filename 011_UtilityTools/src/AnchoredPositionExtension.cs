/*
 * RectTransform helpers that find an AnchoredPosition entry by desc (first match wins) or apply it
 * through the component's Set.
 */
using UnityEngine;

namespace UtilityTools
{
    public static class AnchoredPositionExtension
    {
        public static AnchoredPosition.Information GetAnchoredPositionInformation(this RectTransform tf, string desc)
        {
            return tf.GetComponent<AnchoredPosition>()._list.Find(n => n.desc == desc);
        }

        public static Vector3 GetAnchoredPosition(this RectTransform tf, string desc)
        {
            // An unknown desc makes Find return null, so this throws instead of returning a
            // default.
            return tf.GetAnchoredPositionInformation(desc).anchoredPosition;
        }

        public static void SetAnchoredPosition(this RectTransform tf, string desc)
        {
            tf.GetComponent<AnchoredPosition>().Set(desc);
        }
    }
}
