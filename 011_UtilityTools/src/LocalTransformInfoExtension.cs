/*
 * Finds LocalTransformInfo snapshots by desc and animates a Transform to them with DOTween. Tweens
 * are built into one static Sequence shared by every LocalTransformInfo, so KillTween reaches only
 * the sequence started most recently, whichever component it is called on. The ByDesc methods find
 * the entry and pass it to the ByInfo methods. Each ByInfo method snaps and calls endAction at
 * once when the duration is below 0.01 s. The curve variant tweens rotation and scale in the
 * sequence while CurveMover.Move drives the position.
 */
using System;
using Talmenix.Uno.Lib;
using UnityEngine;
using UtilityTools;
using DG.Tweening;

namespace UtilityTools
{
    public static class LocalTransformInfoExtension
    {
        /// <summary>
        /// Replaced by each animated call. A sequence that is still running when this is replaced
        /// keeps going, but KillTween can no longer reach it.
        /// </summary>
        private static Sequence tweenSequence;
        [Obsolete("Use LocalTransformInfo Parameter")]
        public static LocalTransformInfo.Information GetLocalTransformInformation(this Transform tf, string desc)
        {
            return tf.GetComponent<LocalTransformInfo>()._list.Find(n => n.desc == desc);
        }

        [Obsolete("Use LocalTransformInfo Parameter")]
        public static void SetLocalTransformInfo(this Transform tf, string desc)
        {
            tf.GetComponent<LocalTransformInfo>().Set(desc);
        }


        public static LocalTransformInfo.Information GetLocalTransformInformation(
            this LocalTransformInfo localTransformInfo, string desc)
        {
            // First entry with a matching desc; on a miss it is null after an error log, and the
            // tween methods then read from it.
            LocalTransformInfo.Information t =localTransformInfo._list.Find(n => n.desc == desc);
            if (t == null)
            {
                Debug.LogError(localTransformInfo+"不存在描述"+desc+"，请检查");
            }
            return t;
        }

        public static void SetLocalTransformInfoByDesc(this LocalTransformInfo localTransformInfo, string desc)
        {
            localTransformInfo.Set(desc);
        }

        public static void SetLocalTransformInfo(this LocalTransformInfo localTransformInfo
            , LocalTransformInfo.Information information)
        {
            localTransformInfo.Set(information);
        }

        /// <summary>
        /// isComplete set to true jumps the tweens to their end before killing them. The shared
        /// sequence is killed whichever object is given.
        /// </summary>
        public static void KillTween(this LocalTransformInfo localTransformInfo, bool isComplete)
        {
            // Before any tween has started the field is null and this does nothing.
            tweenSequence?.Kill(isComplete);
        }

        public static void TweenTargetPosByInfo(this LocalTransformInfo localTransformInfo
            , LocalTransformInfo.Information information, float time = 0.2f, Action endAction = null
            , Ease ease = Ease.OutQuad)
        {
            if (Math.Abs(time) < 0.01f)
            {
                localTransformInfo.SetLocalTransformInfo(information);
                endAction?.Invoke();
                return;
            }

            // Append puts the rotation first, and the two Joins start the move and the scale at
            // the same moment, so all three run in parallel for time seconds.
            tweenSequence = DOTween.Sequence();
            tweenSequence.Append(localTransformInfo.transform.DOLocalRotate(information.localEulerAngles, time).SetEase(ease));
            tweenSequence.Join(localTransformInfo.transform.DOLocalMove(information.localPosition, time).SetEase(ease));
            // DOScale animates localScale, the same property the snapshot saved.
            tweenSequence.Join(localTransformInfo.transform.DOScale(information.localScale, time).SetEase(ease));
            // AppendCallback runs once the parallel group ends, e.g. at 0.2 s for the default
            // time; killing the sequence before that without completing skips endAction.
            tweenSequence.AppendCallback(() => {
                endAction?.Invoke();
            });
            tweenSequence.Play();
        }

        public static void TweenTargetPosByDesc(this LocalTransformInfo localTransformInfo,
            string desc, float time = 0.2f, Action endAction = null, Ease ease = Ease.OutQuad)
        {
            var information = localTransformInfo.GetLocalTransformInformation(desc);
            TweenTargetPosByInfo(localTransformInfo, information, time, endAction, ease);
        }


        public static void CurveMoverTargetPosByInfo(this LocalTransformInfo localTransformInfo
            , LocalTransformInfo.Information information, float time = 0.2f, float multiplier = 0.5f,
            Action endAction = null, Ease ease = Ease.OutQuad)
        {
            if (Math.Abs(time) < 0.01f)
            {
                localTransformInfo.SetLocalTransformInfo(information);
                endAction?.Invoke();
                return;
            }
            
            // Position is left out of this sequence because CurveMover.Move moves it.
            tweenSequence = DOTween.Sequence();
            tweenSequence.Append(localTransformInfo.transform.DOLocalRotate(information.localEulerAngles, time).SetEase(ease));
            tweenSequence.Join(localTransformInfo.transform.DOScale(information.localScale, time).SetEase(ease));
            tweenSequence.AppendCallback(() => {
                endAction?.Invoke();
            });
            tweenSequence.Play();

            // CurveMover gets a null end action because endAction already fires from the sequence;
            // both are given the same duration and ease.
            CurveMover.Move(localTransformInfo.gameObject, information.localPosition, time, null, multiplier, ease, false, true);
        }

        public static void CurveMoverTargetPosByDesc(this LocalTransformInfo localTransformInfo
            , string desc
            , float time = 0.2f, float multiplier = 0.5f, Action endAction = null, Ease ease = Ease.OutQuad)
        {
            var information = localTransformInfo.GetLocalTransformInformation(desc);
            CurveMoverTargetPosByInfo(localTransformInfo, information, time, multiplier, endAction, ease);
        }
    }
}
