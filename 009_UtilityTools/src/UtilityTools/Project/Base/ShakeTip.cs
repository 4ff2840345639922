/*
 * Rocks a transform around its local Z axis by angle times the 抖动Z config curve, starting and
 * ending at zero rotation, which also clears any X or Y rotation. The reset and the end callback
 * run only when the tween completes.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public static class ShakeTip
    {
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
    }
}
