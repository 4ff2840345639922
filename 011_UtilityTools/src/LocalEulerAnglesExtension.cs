/*
 * Finds LocalEulerAngles snapshots by their desc text and applies them either at once or as a
 * DOTween rotation. The obsolete Transform overloads fetch the component themselves and do not log
 * on a miss. The component overloads log an error when no entry matches. TweenTargetPosByDesc
 * snaps at once for near-zero durations and otherwise rotates with DOLocalRotate, calling
 * endAction when the tween completes.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace UtilityTools
{
    public static class LocalEulerAnglesExtension
    {
        [Obsolete("Use LocalEulerAnglesExtension")]
        public static LocalEulerAngles.Information GetLocalEulerAnglesInformation(this Transform tf, string desc)
        {
            return tf.GetComponent<LocalEulerAngles>()._list.Find(n => n.desc == desc);
        }
        [Obsolete("Use LocalEulerAnglesExtension")]
        public static Vector3 GetLocalEulerAngles(this Transform tf, string desc)
        {
            return GetLocalEulerAnglesInformation(tf, desc).localEulerAngles;
        }
        [Obsolete("Use LocalEulerAnglesExtension")]
        public static void SetLocalEulerAngles(this Transform tf, string desc)
        {
            tf.GetComponent<LocalEulerAngles>().Set(desc);
        }
        
        public static LocalEulerAngles.Information GetLocalEulerAnglesInformation(this LocalEulerAngles localEulerAngles, string desc)
        {
            // Find returns the first entry whose desc matches, so with duplicate descriptions the
            // earliest one is used; it returns null when none match.
            LocalEulerAngles.Information t =localEulerAngles._list.Find(n => n.desc == desc);
            if (t == null)
            {
                Debug.LogError(localEulerAngles+"不存在描述"+desc+"，请检查");
            }
            return t;
        }
        
        public static Vector3 GetLocalEulerAngles(this LocalEulerAngles localEulerAngles, string desc)
        {
            // On a miss the error is logged, but the null result is still read here and throws.
            return GetLocalEulerAnglesInformation(localEulerAngles, desc).localEulerAngles;
        }

        public static void SetLocalEulerAngles(this LocalEulerAngles localEulerAngles, string desc)
        {
            localEulerAngles.Set(desc);
        }

        public static void TweenTargetPosByDesc(this LocalEulerAngles localEulerAngles, string desc, float time = 0.2f,
            Action endAction = null)
        {
            // Durations under 0.01 s of either sign, e.g. 0.005 or -0.005, skip the tween; the
            // snapshot is applied and endAction runs synchronously.
            if (Math.Abs(time) < 0.01f)
            {
                localEulerAngles.SetLocalEulerAngles(desc);
                endAction?.Invoke();
                return;
            }

            Vector3 eulerAngles = localEulerAngles.GetLocalEulerAngles(desc);
            localEulerAngles.transform.DOLocalRotate(eulerAngles, time).OnComplete
                (() => { endAction?.Invoke(); });
        }
    }
}
