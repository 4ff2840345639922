using System;
using DG.Tweening;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public static class AnimationExtension
    {
        /// <summary>
        /// Turns the local euler angles to targetAngle over duration, eased by the curve named desc.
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
