// Stand-in for DOTween's shortcut extensions (DOScale, DOLocalMove, DORotate, DOAnchorPos, DOFade, ...):
// each makes a tween of one property of its target, started from the value the property has when the tween starts.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener F(object target, Func<float> get, Action<float> set, float end, float duration) =>
            DOTween.Add(new TweenerCore<float>(get, set, Mathf.LerpUnclamped, end, duration) { target = target });

        static Tweener V3(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            DOTween.Add(new TweenerCore<Vector3>(get, set, Vector3.LerpUnclamped, end, duration) { target = target });

        static Tweener V2(object target, Func<Vector2> get, Action<Vector2> set, Vector2 end, float duration) =>
            DOTween.Add(new TweenerCore<Vector2>(get, set, Vector2.LerpUnclamped, end, duration) { target = target });

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            V3(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        public static Tweener DOScaleX(this Transform t, float endValue, float duration) =>
            F(t, () => t.localScale.x, x => { var s = t.localScale; s.x = x; t.localScale = s; }, endValue, duration);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            V3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            F(t, () => t.localPosition.y, y => { var p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration);

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, false, endValue, duration, mode);

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, true, endValue, duration, mode);

        // Fast turns the shortest way between the two rotations; FastBeyond360 runs the Euler angles
        // from their start to the given end, whole turns included.
        static Tweener Rotate(Transform t, bool local, Vector3 end, float duration, RotateMode mode)
        {
            if (mode == RotateMode.FastBeyond360)
                return V3(t, () => local ? t.localEulerAngles : t.eulerAngles,
                    v => { if (local) t.localEulerAngles = v; else t.eulerAngles = v; }, end, duration);
            return DOTween.Add(new TweenerCore<Quaternion>(() => local ? t.localRotation : t.rotation,
                q => { if (local) t.localRotation = q; else t.rotation = q; }, Quaternion.SlerpUnclamped,
                Quaternion.Euler(end), duration) { target = t });
        }

        // The scale swings around its start value vibrato times, shrinking to rest at the end;
        // elasticity scales the swings back past the start.
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return DOTween.Add(new TweenerCore<Vector3>(() => t.localScale, v => t.localScale = v, (start, _, k) =>
            {
                if (k >= 1) return start;
                float wave = Mathf.Sin(k * vibrato * Mathf.PI);
                return start + punch * ((1 - k) * (wave >= 0 ? wave : wave * elasticity));
            }, t.localScale, duration) { target = t });
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration) =>
            V2(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration);

        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration) =>
            F(t, () => t.anchoredPosition.x, x => { var p = t.anchoredPosition; p.x = x; t.anchoredPosition = p; }, endValue, duration);

        public static Tweener DOAnchorPos3DY(this RectTransform t, float endValue, float duration) =>
            F(t, () => t.anchoredPosition.y, y => { var p = t.anchoredPosition; p.y = y; t.anchoredPosition = p; }, endValue, duration);

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) =>
            F(g, () => g.alpha, a => g.alpha = a, endValue, duration);

        public static Tweener DOOrthoSize(this Camera c, float endValue, float duration) =>
            F(c, () => c.orthographicSize, v => c.orthographicSize = v, endValue, duration);

        public static Tweener DOFieldOfView(this Camera c, float endValue, float duration) =>
            F(c, () => c.fieldOfView, v => c.fieldOfView = v, endValue, duration);

        public static Tweener DOPreferredSize(this LayoutElement e, Vector2 endValue, float duration) =>
            V2(e, () => new Vector2(e.preferredWidth, e.preferredHeight),
                v => { e.preferredWidth = v.x; e.preferredHeight = v.y; }, endValue, duration);
    }
}
