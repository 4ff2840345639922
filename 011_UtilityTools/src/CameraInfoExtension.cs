/*
 * Extension methods on CameraInfo that find an entry by desc, switch to it at once, or move to it
 * over time with DOTween. A timed move joins rotation, position, orthographic size and field of
 * view into one Sequence, then appends the caller's callback. That Sequence lives in one static
 * field shared by every CameraInfo. Starting a move on any camera therefore kills the running one,
 * and KillTween acts on it no matter which camera it is called on.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace UtilityTools
{
    /// <summary>
    /// 操作CameraInfo扩展
    /// </summary>
    public static class CameraInfoExtension
    {
        /// <summary>
        /// 获取对应描述的CameraInfo
        /// </summary>
        /// <param name="tf">cameraInfo</param>
        /// <param name="desc">描述信息</param>
        /// <returns></returns>
        [Obsolete("Use CameraInfo Parameter")]
        public static CameraInfo.Information GetCameraInformation(this Transform tf, string desc)
        {
            // Returns null when no entry's desc matches, and throws when the transform has no
            // CameraInfo.
            return tf.GetComponent<CameraInfo>()._list.Find(n => n.desc == desc);
        }

        /// <summary>
        /// 切换到目标CameraInfo
        /// </summary>
        /// <param name="tf">cameraInfo</param>
        /// <param name="desc">描述信息</param>
        [Obsolete("Use CameraInfo Parameter")]
        public static void SetCameraInfo(this Transform tf, string desc)
        {
            tf.GetComponent<CameraInfo>().Set(desc);
        }

        public static CameraInfo.Information GetCameraInformation(this CameraInfo cameraInfo, string desc)
        {
            return cameraInfo._list.Find(n => n.desc == desc);
        }

        /// <summary>
        /// 切换到目标CameraInfo
        /// </summary>
        /// <param name="cameraInfo">cameraInfo</param>
        /// <param name="desc">描述信息</param>
        public static void SetCameraInfo(this CameraInfo cameraInfo, string desc)
        {
            // Goes through the inherited Set(string), which does nothing for an unknown desc.
            cameraInfo.Set(desc);
        }
        /// <summary>
        /// 切换到目标CameraInfo
        /// </summary>
        /// <param name="cameraInfo"></param>
        /// <param name="information"></param>
        /// <param name="isAdapter">屏幕适配相机参数</param>
        public static void SetCameraInfo(this CameraInfo cameraInfo, CameraInfo.Information information,bool isAdapter = true)
        {
            // Passing isAdapter false writes size and field of view directly, even when a
            // CameraScreenAdapter is present.
            cameraInfo.Set(information, isAdapter);
        }

        /// <summary>
        /// 插值切换到目标CameraInfo
        /// </summary>
        /// <param name="cameraInfo"></param>
        /// <param name="desc"></param>
        /// <param name="time"></param>
        /// <param name="endAction"></param>
        public static void TweenTargetDesc(this CameraInfo cameraInfo, string desc,float time = 0.2f, Action endAction = null)
        {
            // An unknown desc changes nothing but still invokes endAction at once.
            if (cameraInfo.GetCameraInformation(desc) == null)
            {
                endAction?.Invoke();
                return;
            }
            // Durations under 0.01 seconds in magnitude jump straight to the entry and call
            // endAction synchronously; both 0.005 and -0.005 take this path.
            if (Math.Abs(time) < 0.01f)
            {
                cameraInfo.SetCameraInfo(desc);
                endAction?.Invoke();
                return;
            }
            Camera targetCamera = cameraInfo.GetComponent<Camera>();
            CameraInfo.Information targetInformation = cameraInfo.GetCameraInformation(desc);
            // The previous sequence is killed first, so two tweens never run on the camera at once.
            tweenSequence?.Kill(false);
            tweenSequence = DOTween.Sequence();
            tweenSequence.Append(cameraInfo.transform.DOLocalRotate(targetInformation.localEulerAngles, time));
            tweenSequence.Join(cameraInfo.transform.DOLocalMove(targetInformation.localPosition, time));
            // The projection mode cannot be interpolated, so it switches at the start. Size and
            // field of view are both tweened, though the camera shows only the one its mode uses.
            targetCamera.orthographic = targetInformation.orthographic;
            tweenSequence.Join( targetCamera.DOOrthoSize(targetInformation.orthographicSize, time));
            tweenSequence.Join( targetCamera.DOFieldOfView(targetInformation.fieldOfView, time));
            // The callback comes after the joined group, so endAction runs once all four tweens
            // end. Killing the sequence early with complete false means it never runs.
            tweenSequence.AppendCallback(() =>
            {
                endAction?.Invoke();
            });
            tweenSequence.Play();
        }

        /// <summary>
        /// Holds only the latest sequence and is never reset to null.
        /// </summary>
        private static Sequence tweenSequence;

        /// <summary>
        /// 插值终止
        /// </summary>
        /// <param name="cameraInfo"></param>
        /// <param name="isComplete"></param>
        public static void KillTween(this CameraInfo cameraInfo, bool isComplete)
        {
            // The cameraInfo argument is not read. isComplete true sends the sequence to its end
            // values before killing it; false leaves the camera where it stopped.
            if (tweenSequence == null)
            {
                return;
            }
            tweenSequence?.Kill(isComplete);
        }

        /// <summary>
        /// 插值切换到目标CameraInfo
        /// </summary>
        /// <param name="cameraInfo"></param>
        /// <param name="targetInformation"></param>
        /// <param name="time"></param>
        /// <param name="endAction"></param>
        public static void TweenTargetInformation(this CameraInfo cameraInfo, CameraInfo.Information targetInformation, float time = 0.2f, Action endAction = null)
        {
            // Works like TweenTargetDesc but takes an entry directly, which need not be in the
            // list. Its instant path uses the adapter-aware Set.
            if (Math.Abs(time) < 0.01f)
            {
                cameraInfo.SetCameraInfo(targetInformation);
                endAction?.Invoke();
                return;
            }
            Camera targetCamera = cameraInfo.GetCamera();
            tweenSequence?.Kill(false);
            tweenSequence = DOTween.Sequence();
            tweenSequence.Append(cameraInfo.transform.DOLocalRotate(targetInformation.localEulerAngles, time));
            tweenSequence.Join(cameraInfo.transform.DOLocalMove(targetInformation.localPosition, time));
            targetCamera.orthographic = targetInformation.orthographic;
            tweenSequence.Join( targetCamera.DOOrthoSize(targetInformation.orthographicSize, time));
            tweenSequence.Join( targetCamera.DOFieldOfView(targetInformation.fieldOfView, time));
            tweenSequence.AppendCallback(() =>
            {
                endAction?.Invoke();
            });
            tweenSequence.Play();
        }
    }
}
