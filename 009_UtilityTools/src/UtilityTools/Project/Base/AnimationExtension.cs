using System;
using DG.Tweening;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public static class AnimationExtension
    {
        /// <summary>
        /// Same as ShakeTip.AngleMove; both are extension methods on Transform with the same
        /// signature, so a file importing both namespaces cannot call it unqualified.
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
