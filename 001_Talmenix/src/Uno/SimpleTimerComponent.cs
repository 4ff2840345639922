/*
 * Runs SimpleTimer instances from a singleton MonoBehaviour that persists across scenes. Static
 * factories create a timer in one mode, wrap the user callback, register it with a reference
 * object and start it. On each Update and FixedUpdate the registry is walked, timers are advanced,
 * and entries are dropped when their Timeout has completed or their Unity reference object has
 * been destroyed. Without a reference object, a hidden shared object stands in; it is created at
 * startup and again on each active-scene change. RemoveTimer unregisters entries by reference
 * object or by timer without stopping the timer itself.
 */
using System;
using UnityEngine;

namespace Talmenix.Uno
{
    public class SimpleTimerMono : MonoBehaviour
    {
        public SimpleTimer Core { get; private set; }
    }

    /// <summary>
    /// 这个计时器系统和C#的事件系统近似。
    ///
    /// 注意划分清楚作用域：C#的事件绑定，destroy对象后请主动解绑，否则会内存泄漏。
    ///                    同理，这个计时器系统使用时，也需要主动removetimer
    /// </summary>
    public class TimerSystem : LazyMonoSingleton<TimerSystem>
    {
        /// <summary>
        /// Registry entry that pairs a timer with the object whose lifetime decides when the entry
        /// is dropped.
        /// </summary>
        public class Item
        {
            public SimpleTimer timer;
            public object refObject; //必须存在，否则无法在Destroy的时候清除无用的监听
        }

        /// <summary>
        /// Shared by all static factories through Ins and kept in registration order; Update
        /// processes the newest entries first.
        /// </summary>
        readonly System.Collections.Generic.List<Item> items = new System.Collections.Generic.List<Item>();
        private GameObject _generalRefObj;

        protected override void OnAwake()
        {
            name = "[TimerSystem]";
            // Subscribes for later scene changes, then calls the handler once directly so the
            // shared reference object exists before any factory uses it; the handler ignores the
            // two default Scene arguments.
            UnityEngine.SceneManagement.SceneManager.activeSceneChanged += OnSceneChanged;
            OnSceneChanged(new UnityEngine.SceneManagement.Scene(), new UnityEngine.SceneManagement.Scene());
            // Keeps the system, its registry and its scene subscription alive across scene loads.
            DontDestroyOnLoad(gameObject);
        }

        private void OnSceneChanged(UnityEngine.SceneManagement.Scene a, UnityEngine.SceneManagement.Scene b)
        {
            _generalRefObj = new GameObject("TimerSystemRefObj");
            // HideAndDontSave keeps the object out of the hierarchy and away from scene unloading,
            // so scene loads do not destroy it and do not drop the timers tied to it.
            _generalRefObj.hideFlags = HideFlags.HideAndDontSave;
        }

        public static SimpleTimer Timeout(float timeout, Action onComplete, UnityEngine.Object refObj = null)
        {
            return TimeoutPrivate(refObj, timeout, onComplete);
        }

        /// <summary>
        /// Update's destroyed-object check only applies to UnityEngine.Object, so a plain object
        /// passed here never ends the timer; only completion or RemoveTimer does.
        /// </summary>
        [Obsolete("因为refObj无法被内存回收，会引起内存泄漏，请在合适的地方主动RemoveTimer")]
        public static SimpleTimer Timeout(object refObj, float timeout, Action onComplete)
        {
            return TimeoutPrivate(refObj, timeout, onComplete);
        }

        /// <summary>
        /// Drops the trigger count because onComplete takes none. Example: Timeout(2, f) calls f on
        /// the first Update in which the accumulated deltaTime reaches 2 s; Completed is then true,
        /// and the next frame drops the entry.
        /// </summary>
        private static SimpleTimer TimeoutPrivate(object refObj, float timeout, Action onComplete)
        {
            if (refObj == null)
            {
                refObj = Ins._generalRefObj;
            }

            var timer = new SimpleTimer(SimpleTimerMode.Timeout);
            Item item = new Item()
            {
                refObject = refObj,
                timer = timer
            };
            Ins.items.Add(item);
            timer.OnTrigger += (int times) =>
            {
                onComplete();
            };
            timer.Start(timeout);

            return timer;
        }

        public static SimpleTimer Interval(float interval, Action<int> onTrigger, UnityEngine.Object refObj = null)
        {
            return IntervalPrivate(refObj, interval, onTrigger);
        }

        [Obsolete("因为refObj无法被内存回收，会引起内存泄漏，请在合适的地方主动RemoveTimer")]
        public static SimpleTimer Interval(object refObj, float interval, Action<int> onTrigger)
        {
            return IntervalPrivate(refObj, interval, onTrigger);
        }

        private static SimpleTimer IntervalPrivate(object refObj, float interval, Action<int> onTrigger)
        {
            if (refObj == null)
            {
                refObj = Ins._generalRefObj;
            }

            var timer = new SimpleTimer(SimpleTimerMode.Interval);
            Item item = new Item()
            {
                refObject = refObj,
                timer = timer
            };
            Ins.items.Add(item);
            // Passes the count straight through, so onTrigger receives 1, 2, 3 and so on.
            timer.OnTrigger += onTrigger;
            timer.Start(interval);

            return timer;
        }

        public static SimpleTimer FrameLoop(Action onFrameLoop, UnityEngine.Object refObj = null)
        {
            return FrameLoopPrivate(refObj, onFrameLoop);
        }

        [Obsolete("因为refObj无法被内存回收，会引起内存泄漏，请在合适的地方主动RemoveTimer")]
        public static SimpleTimer FrameLoop(object refObj, Action onFrameLoop)
        {
            return FrameLoopPrivate(refObj, onFrameLoop);
        }

        private static SimpleTimer FrameLoopPrivate(object refObj, Action onFrameLoop)
        {
            if (refObj == null)
            {
                refObj = Ins._generalRefObj;
            }

            var timer = new SimpleTimer(SimpleTimerMode.FrameLoop);
            Item item = new Item()
            {
                refObject = refObj,
                timer = timer
            };
            Ins.items.Add(item);
            timer.OnTrigger += (int times) =>
            {
                onFrameLoop();
            };
            // FrameLoop ignores the duration: every Update call triggers, and Progress stays 0.
            timer.Start(0);

            return timer;
        }

        public static SimpleTimer FixedFrameLoop(Action onFrameLoop, UnityEngine.Object refObj = null)
        {
            return FixedFrameLoopPrivate(refObj, onFrameLoop);
        }

        [Obsolete("因为refObj无法被内存回收，会引起内存泄漏，请在合适的地方主动RemoveTimer")]
        public static SimpleTimer FixedFrameLoop(object refObj, Action onFrameLoop)
        {
            return FixedFrameLoopPrivate(refObj, onFrameLoop);
        }

        private static SimpleTimer FixedFrameLoopPrivate(object refObj, Action onFrameLoop)
        {
            if (refObj == null)
            {
                refObj = Ins._generalRefObj;
            }

            var timer = new SimpleTimer(SimpleTimerMode.FixedFrameLoop);
            Item item = new Item()
            {
                refObject = refObj,
                timer = timer
            };
            Ins.items.Add(item);
            timer.OnTrigger += (int times) =>
            {
                onFrameLoop();
            };
            // In this mode the timer's Update does nothing, and only FixedUpdate triggers.
            timer.Start(0);

            return timer;
        }

        /// <summary>
        /// Removes every entry whose refObject is the same reference (plain object ==, not Unity's
        /// operator). Walking backwards keeps the remaining indices valid while removing. Removed
        /// timers keep IsRunning true; they just stop being updated.
        /// </summary>
        public static void RemoveTimer(object refObj)
        {
            var count = Ins.items.Count;
            while (count-- > 0)
            {
                if (Ins.items[count].refObject == refObj)
                {
                    Ins.items.RemoveAt(count);
                }
            }
        }

        /// <summary>
        /// Stops at the first match from the end, since the factories register each timer once.
        /// </summary>
        public static void RemoveTimer(SimpleTimer timer)
        {
            var count = Ins.items.Count;
            while (count-- > 0)
            {
                if (Ins.items[count].timer == timer)
                {
                    Ins.items.RemoveAt(count);
                    break;
                }
            }
        }

        private void Update()
        {
            Update(false);
        }

        private void FixedUpdate()
        {
            Update(true);
        }

        private void Update(bool fixedUpdate)
        {
            // Iterates backwards over a copy, because completed or orphaned items are removed during
            // the loop and a callback may remove timers too.
            var list = items.ToArray();
            var count = list.Length;
            while (count-- > 0)
            {
                if (!items.Contains(list[count])) continue; // removed by a callback in this loop
                // Casting to UnityEngine.Object makes == use Unity's operator, which is true for
                // destroyed objects. Interval and loop timers never report Completed, so they
                // leave the registry only this way or through RemoveTimer.
                if (list[count].timer.Completed //如果是非循环计时器，并且已经完成了，就删掉
                    || (list[count].refObject is UnityEngine.Object) && (list[count].refObject as UnityEngine.Object == null)) //或者如果绑定的对象是Unity的Object，并且已经被销毁了，就删掉
                {
                    items.Remove(list[count]); //这是防止在Paused的时候Destroy对象，使得timer已经没有被更新，回调永远不会被执行
                }
                else
                {
                    // Every registered timer receives both calls, and its mode decides which one
                    // triggers.
                    if (fixedUpdate)
                    {
                        list[count].timer.FixedUpdate();
                    }
                    else
                    {
                        list[count].timer.Update(UnityEngine.Time.deltaTime);
                    }
                }
            }
        }
    }
}
