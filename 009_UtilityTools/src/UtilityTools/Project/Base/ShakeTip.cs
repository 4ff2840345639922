using System;
using DG.Tweening;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public static class ShakeTip
    {
        /// <summary>
        /// Resets to zero rotation first and again on completion, so an interrupted earlier shake
        /// does not leave an offset. The curve scales angle over normalized time 0 to 1.
        /// </summary>
        public static Tweener ShakeZ(this Transform tf,float angle = 30,Action end = null,float duration = 0.5f)
        {
            tf.localEulerAngles = Vector3.zero;
            var curve = ConfigManager.GetAnimationCurve("抖动Z");
            return DOVirtual.Float(0, 1, duration, (n) =>
            {
                tf.localEulerAngles = new Vector3(0,0,angle * curve.Evaluate(n));;
            }).OnComplete(()=>{
                tf.localEulerAngles = Vector3.zero;
                end?.Invoke();
            });
        }
        
        /// <summary>
        /// Start angle is read once; euler values wrap at 360, so a target of -10 from 350 turns
        /// back through 360 degrees instead of 20.
        /// </summary>
        public static Tweener AngleMove(this Transform tf, Vector3 targetAngle, float duration,string desc, Action end = null)
        {
            var currentAngle = tf.localEulerAngles;
            var sizeAngle = targetAngle - currentAngle;
            var curve = ConfigManager.GetAnimationCurve(desc);

            return DOVirtual.Float(0, 1, duration, (n) =>
            {
                var y = curve.Evaluate(n);
                tf.localEulerAngles = currentAngle + sizeAngle * y;
            }).OnComplete(() => { end?.Invoke(); });
        }
    }
}
