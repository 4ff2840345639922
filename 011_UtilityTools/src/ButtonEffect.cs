using System;
using DG.Tweening;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// The press "pop" of a button: scale up by scale over time, back over time, then endAction.
    /// </summary>
    public static class ButtonEffect
    {
        public static void PlayScale(this Transform transform, Action endAction = null, Action peakAction = null, float scale = 1.2f, float time = 0.1f)
        {
            var original = transform.localScale;
            transform.DOScale(original * scale, time).OnComplete(() =>
            {
                peakAction?.Invoke();
                transform.DOScale(original, time).OnComplete(() => endAction?.Invoke());
            });
        }

        public static void ScaleTween(Transform transform, Action endAction, float scale, float time)
        {
            PlayScale(transform, endAction, null, scale, time);
        }
    }
}
