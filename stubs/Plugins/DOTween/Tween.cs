// Stand-in for DOTween's Tween, Tweener and Sequence: a timeline (delay, loops, ease) that sets values
// as the DOTween runner advances it each frame, plus the chained settings and controls the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class Tween
    {
        public object id, target;
        internal float delay, duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate, active = true, playing = true, started, completed;
        internal TweenCallback onStart, onUpdate, onComplete;
        internal TweenCallback<int> onWaypointChange;
        internal float elapsed; // since creation, delay included
        internal Sequence parent;

        // Runs once when the delay has passed: tweeners read their start value here.
        protected virtual void Startup() { }
        // Sets the values for an eased position; loop is the number of loops already done.
        protected abstract void Apply(float eased, int loop, bool backwards);
        internal virtual bool TargetGone() => target is UnityEngine.Object o && o == null;
        internal float Span => delay + duration * Math.Max(loops, 1);

        internal void Goto(float t)
        {
            elapsed = t;
            if (t < delay) return;
            if (!started) { started = true; Startup(); onStart?.Invoke(); if (!active) return; }
            float p = t - delay, total = loops < 0 ? float.PositiveInfinity : duration * loops;
            int loop = 0; float f = 1;
            if (p >= total) loop = Math.Max(loops - 1, 0);
            else if (duration > 0) { loop = (int)(p / duration); f = (p - loop * duration) / duration; }
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            Apply(EaseMath.Evaluate(ease, back ? 1 - f : f), loop, back);
            onUpdate?.Invoke();
            if (p >= total && !completed) { completed = true; playing = false; onComplete?.Invoke(); }
        }

        internal void Rewind()
        {
            if (!started) return;
            completed = false;
            elapsed = 0;
            Apply(0, 0, false);
        }

        internal void DoKill(bool complete)
        {
            if (!active || parent != null) return;
            if (complete && loops >= 0 && !completed) Goto(Span);
            active = playing = false;
            DOTween.tweens.Remove(this);
        }
    }

    public abstract class Tweener : Tween { }

    // A tween of one value of type T between the value read at start and an end value.
    internal sealed class TweenerCore<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> calc;
        internal T start, end;

        internal TweenerCore(Func<T> getter, Action<T> setter, Func<T, T, float, T> calc, T end, float duration)
        {
            this.getter = getter; this.setter = setter; this.calc = calc; this.end = end; this.duration = duration;
        }

        protected override void Startup() => start = getter();

        protected override void Apply(float eased, int loop, bool backwards) =>
            setter(calc(start, end, loopType == LoopType.Incremental ? loop + eased : eased));
    }

    // The zero-length step that AppendCallback puts in a sequence.
    internal sealed class CallbackTween : Tween
    {
        protected override void Apply(float eased, int loop, bool backwards) { }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(Tween tween, float at)> items = new List<(Tween, float)>();
        internal float lastAt;
        int lastLoop;

        internal Sequence() { ease = Ease.Linear; }

        internal Sequence Insert(float at, Tween t)
        {
            DOTween.tweens.Remove(t);
            t.parent = this;
            items.Add((t, at));
            lastAt = at;
            duration = Math.Max(duration, at + t.Span);
            return this;
        }

        protected override void Apply(float eased, int loop, bool backwards)
        {
            if (loop != lastLoop)
            {
                lastLoop = loop;
                if (loopType != LoopType.Yoyo)
                    for (int i = items.Count - 1; i >= 0; i--) items[i].tween.Rewind();
            }
            float s = eased * duration;
            if (backwards)
            {
                for (int i = items.Count - 1; i >= 0; i--)
                    if (items[i].tween.started) items[i].tween.Goto(Math.Max(0, s - items[i].at));
                return;
            }
            foreach (var (t, at) in items)
                if (s >= at && !(t.completed && s - at >= t.Span)) t.Goto(s - at);
        }

        internal override bool TargetGone() => base.TargetGone() || items.Exists(i => i.tween.TargetGone());
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween { t.onWaypointChange = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) => s.Insert(s.duration, t);
        public static Sequence Join(this Sequence s, Tween t) => s.Insert(s.lastAt, t);
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) =>
            s.Insert(s.duration, new CallbackTween { onComplete = callback });
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) => t.DoKill(complete);
        public static T Play<T>(this T t) where T : Tween { if (t.active && !t.completed) t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }

        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (t.completed) return 1;
            float p = Math.Max(0, t.elapsed - t.delay);
            if (t.duration <= 0) return 0;
            if (includeLoops && t.loops > 0) return Math.Min(1, p / (t.duration * t.loops));
            return p % t.duration / t.duration;
        }
    }
}
