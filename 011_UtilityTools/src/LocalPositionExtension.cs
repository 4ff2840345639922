/*
 * Finds LocalPosition snapshots by desc and applies them in one of three ways: at once, with a
 * DOTween move, or along a curve through CurveMover.Move. The obsolete Transform overloads find
 * the component themselves and skip the missing-entry log. The component overloads log an error
 * and return null. Both animated methods apply the snapshot and call endAction at once when the
 * duration is below 0.01 s.
 */
using System;
using Talmenix.Uno.Lib;
using DG.Tweening;
using UnityEngine;

namespace UtilityTools
{
    public static class LocalPositionExtension
    {
        [Obsolete("Use LocalPosition Parameter")]
        public static LocalPosition.Information GetLocalPositionInformation(this Transform tf, string desc)
        {
            return tf.GetComponent<LocalPosition>()._list.Find(n => n.desc == desc);
        }
        [Obsolete("Use LocalPosition Parameter")]
        public static Vector3 GetLocalPosition(this Transform tf, string desc)
        {
            return GetLocalPositionInformation(tf, desc).localPosition;
        }
        [Obsolete("Use LocalPosition Parameter")]
        public static void SetLocalPosition(this Transform tf, string desc)
        {
            tf.GetComponent<LocalPosition>().Set(desc);
        }
        
        public static LocalPosition.Information GetLocalPositionInformation(this LocalPosition cLocalPosition, string desc)
        {
            // The first matching desc wins. A miss gives null after the error log, and
            // GetLocalPosition then throws when it reads localPosition.
            LocalPosition.Information t = 
                cLocalPosition._list.Find(n => n.desc == desc);

            if (t == null)
            {
                Debug.LogError(cLocalPosition+"不存在描述"+desc+"，请检查");
            }
            return t;
        }
        
        public static Vector3 GetLocalPosition(this LocalPosition cLocalPosition, string desc)
        {
            return GetLocalPositionInformation(cLocalPosition, desc).localPosition;
        }

        public static void SetLocalPosition(this LocalPosition cLocalPosition, string desc)
        {
            cLocalPosition.Set(desc);
        }
        
        
        
        public static void TweenTargetPosByDesc(this LocalPosition localPosition, string desc, float time = 0.2f
            , Action endAction = null)
        {
            // E.g. a time of 0 or 0.009 snaps at once, while the default 0.2 animates for 0.2 s.
            if (Math.Abs(time) < 0.01f)
            {
                localPosition.SetLocalPosition(desc);
                endAction?.Invoke();
                return;
            }
            var pos = localPosition.GetLocalPosition(desc);
            // DOLocalMove works in parent space, the same space the snapshot was saved in;
            // OnComplete runs endAction only if the tween finishes, not if it is killed without
            // completing.
            localPosition.transform.DOLocalMove(pos, time).OnComplete(()=> { endAction?.Invoke();});
        }
        

        public static void CurveMoverTargetPosByDesc(this LocalPosition localPosition, string desc, float time = 0.2f
            , float multiplier = 0.5f, Action endAction = null, Ease ease = Ease.OutQuad)
        {
            if (Math.Abs(time) < 0.01f)
            {
                localPosition.SetLocalPosition(desc);
                endAction?.Invoke();
                return;
            }
            var pos = localPosition.GetLocalPosition(desc);

            // endAction is passed to CurveMover.Move and not called here, so when it runs depends
            // on that method.
            CurveMover.Move(localPosition.gameObject, pos, time, endAction, multiplier, ease, false, true);
        }
    }
}
