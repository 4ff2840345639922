// Stand-in for DOTween's static entry points (DOTween, DOVirtual) and its hidden runner: a
// DontDestroyOnLoad MonoBehaviour whose Update advances every live tween by the frame's delta time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        // A reset of the stand-in player drops every tween with the objects.
        static DOTween() { UnityEngine.StandIn.Player.Resetting += () => { tweens.Clear(); runner = null; }; }

        internal static T Add<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
            return t;
        }

        public static Sequence Sequence() => Add(new Sequence());

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Add(new TweenerCore<float>(() => getter(), x => setter(x), Mathf.LerpUnclamped, endValue, duration));

        public static int Kill(object targetOrId, bool complete = false)
        {
            var hits = tweens.FindAll(t => Matches(t, targetOrId));
            foreach (var t in hits) t.DoKill(complete);
            return hits.Count;
        }

        public static bool IsTweening(object targetOrId) => tweens.Exists(t => t.active && Matches(t, targetOrId));

        static bool Matches(Tween t, object x) => x != null && (Equals(t.target, x) || Equals(t.id, x));
    }

    public static class DOVirtual
    {
        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType) =>
            Mathf.LerpUnclamped(from, to, EaseMath.Evaluate(easeType, lifetimePercentage));

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float v = from;
            return DOTween.To(() => v, x => { v = x; onVirtualUpdate(x); }, to, duration);
        }
    }

    internal sealed class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            foreach (var t in DOTween.tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.TargetGone()) { t.DoKill(false); continue; }
                if (!t.playing) continue;
                try
                {
                    t.Goto(t.elapsed + (t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime));
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween was killed after an error: " + e);
                    t.DoKill(false);
                    continue;
                }
                if (t.completed) t.DoKill(false);
            }
        }
    }
}
