/*
 * Finds a TrailRendererInfo entry by desc on the Transform's GameObject and returns null when none
 * matches.
 */
using UnityEngine;

namespace UtilityTools
{
    public static class TrailRendererExtension
    {
        public static TrailRendererInfo.Information GetTrailRendererInformation(this Transform tf, string desc)
        {
            return tf.GetComponent<TrailRendererInfo>()._list.Find(n => n.desc == desc);
        }
    }
}
