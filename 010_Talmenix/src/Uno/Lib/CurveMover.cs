// USAGE:
// 将该脚本挂到用于飞行的对象上，飞行内容直接改写Update()方法即可
using UnityEngine;
using System;
using DG.Tweening;

namespace Talmenix.Uno.Lib {
    /// <summary>
    /// Moves its GameObject along a quadratic Bezier curve from a start position, through a bent
    /// midpoint, to a target over a set time, with optional easing. When the time is up it snaps to
    /// the target, calls onComplete and removes itself.
    /// </summary>
    public class CurveMover : MonoBehaviour
    {
        Vector3 target;
        Vector3 midPoint;
        float duration;
        Action onComplete;
        bool localSpace;
        Vector3 origin;
        float timeNow;
        /// <summary>
        /// Holds either a DOTween Ease or an AnimationCurve; null gives linear progress.
        /// </summary>
        object ease;
        bool autoDestory;

        /// <summary>
        /// Forwards with direction up and overwrite false, so if the object already has a mover,
        /// that mover is returned with its old settings.
        /// </summary>
        public static CurveMover Move(GameObject go, Vector3 target, float duration = 1, Action onComplete = null, float multiplier = .5f, object ease = null, bool autoDestory = false, bool localSpace = false) {
            return Move(go, target, Vector3.up, duration, onComplete, multiplier, ease, false, localSpace, autoDestory);
        }

        public static CurveMover Move(GameObject go, Vector3 target, Vector3 direction, float duration = 1, Action onComplete = null, float multiplier = .5f, object ease = null, bool overwrite = false, bool localSpace = false, bool autoDestory = false) {
            CurveMover existCurveMover = go.GetComponent<CurveMover>();
            if (existCurveMover == null) {
                existCurveMover = go.AddComponent<CurveMover>();
            } else {
                // Without overwrite, the running move keeps its target and timing and every
                // argument is ignored.
                if (!overwrite) {
                    return existCurveMover;
                }
                existCurveMover.ResetTime();
            }
            existCurveMover.target = target;
            existCurveMover.duration = duration;
            // A null ease leaves any earlier ease on a reused mover in place.
            existCurveMover.SetEase(ease);
            existCurveMover.localSpace = localSpace;
            // The start position is read in the same space as the flag, so the target must be
            // given in that space too.
            existCurveMover.origin = localSpace? go.transform.localPosition : go.transform.position;
            // The midpoint is derived from origin and target, so it must be computed after both
            // are set.
            existCurveMover.UpdateMidPoint(direction, multiplier);
            existCurveMover.onComplete = onComplete;
            existCurveMover.autoDestory = autoDestory;

            return existCurveMover;
        }

        static Vector3 BezierCurve(Vector3 start, Vector3 mid, Vector3 end, float t)
        {
            // At t=0 this gives start and at t=1 end; at t=.5 it gives .25*start + .5*mid +
            // .25*end.
            return ((1f - t) * (1f - t)) * start + (2.0f * (1f - t)) * t * mid + t * t * end;
        }

        // 计算直线的垂线
        static Vector3 CalcNormalPoint(Vector3 start, Vector3 end, Vector3 direction) {
            Vector3 directionOfLine = end - start;
            // The double cross product keeps the part of direction that is perpendicular to the
            // line. For a line along +x and direction up, x cross y is z, then z cross x is y, so
            // the result is up. If direction is parallel to the line, or start equals end, the
            // result is zero and the path becomes straight.
            return Vector3.Cross(Vector3.Cross(directionOfLine, direction), directionOfLine).normalized;
        }

        public void UpdateMidPoint(float multiplier = .5f) {
            UpdateMidPoint(Vector3.up, multiplier);
        }

        public void UpdateMidPoint(Vector3 direction, float multiplier = .5f) {
            Vector3 normalPoint = CalcNormalPoint(origin, target, direction);
            Vector3 offset = target - origin;
            // Example: origin (0,0,0), target (10,0,0), up, multiplier .5 gives midPoint (5,5,0),
            // and the curve peaks at height 2.5.
            midPoint = origin + offset * .5f + normalPoint * offset.magnitude * multiplier;
        }

        /// <summary>
        /// Leaves midPoint as it was, so the curve still bends toward the old target's midpoint.
        /// </summary>
        public void SetTarget(Vector3 target) {
            this.target = target;
        }

        /// <summary>
        /// The default multiplier here is 1, not the .5 used elsewhere.
        /// </summary>
        public void SetTarget (Vector3 target, Vector3 direction, float multiplier = 1) {
            SetTarget(target);
            UpdateMidPoint(direction, multiplier);
        }

        public void SetEase(object ease) {
            if (ease == null) {
                return;
            }
            // Any other type is logged and the current ease stays.
            if (!(ease is Ease) && !(ease is AnimationCurve)) {
                Debug.LogError("CurveMover目前只支持DG.Tweening.Ease和AnimiationCurve类型!");
                return;
            }
            this.ease = ease;
        }

        void Update () {
            // Clamping makes the exact equality check below reachable. With duration 0 or less the
            // move finishes on the first frame.
            timeNow = Mathf.Min(timeNow + Time.deltaTime, duration);
            if (timeNow == duration) {
                // Setting the position exactly removes any drift left by the last eased frame.
                if (localSpace) transform.localPosition = target; else transform.position = target;
                if (onComplete != null) {
                    onComplete();
                }
                // Removes only this component, after onComplete has run.
                Destroy(this);
                // The GameObject goes too only with autoDestory.
                if (autoDestory) Destroy(gameObject);
                return;
            }
            float tf = Mathf.Clamp01(timeNow / duration);
            if (ease is Ease) {
                tf = DOVirtual.EasedValue(0, 1, tf, (Ease)ease);
            } else if (ease is AnimationCurve) {
                tf = (ease as AnimationCurve).Evaluate(tf);
            }
            // origin, midPoint and target are all in the space chosen by localSpace.
            if (localSpace) {
                transform.localPosition = BezierCurve(origin, midPoint, target, tf);
            } else {
                transform.position = BezierCurve(origin, midPoint, target, tf);
            }
        }

        void OnDrawGizmosSelected () {
            DebugExtension.DrawPoint(midPoint, new Color32(255, 102, 0, 255), .5f);
            // Gizmos use the stored values as world coordinates, even for a local-space move.
            Debug.DrawLine(origin, target, Color.magenta);
            Vector3 half = (target - origin) * .5f;
            Debug.DrawLine(origin + half, midPoint, Color.magenta);
            for (int i = 1; i <= 50; i++) {
                float t1 = (i - 1) / 50f;
                float t2 = i / 50f;
                Vector3 p1 = BezierCurve(origin, midPoint, target, t1);
                Vector3 p2 = BezierCurve(origin, midPoint, target, t2);
                Debug.DrawLine(p1, p2, Color.yellow);
            }
        }

        /// <summary>
        /// Called only when an existing mover is overwritten, so the new move starts from zero.
        /// </summary>
        void ResetTime () {
            timeNow = 0;
        }
    }
}
