/*
 * Registers a "Tools" group of static entry points through the UniApi attributes and forwards each
 * call unchanged. The targets are: a ChineseLunisolarCalendar constructor, coroutines on the
 * EasyCoroutine singleton, holiday lookups in HolidayUtil, and timers in TimerSystem. Holds no
 * state of its own.
 */
using System;
using System.Collections;
using Talmenix.Uno;
using Talmenix.Uno.UniApi;
using UnityEngine;

namespace Talmenix.Uno
{
    [UniApiModule("Tools", "实用功能合集")]
    public static class ToolsUniApi
    {
        [UniApi(typeof(ToolsUniApi), UniApiPlatform.All, "获取指定公历时间的农历时间")]
        public static ChineseLunisolarCalendar CreateChineseCalendar(DateTime datetime)
        {
            return new ChineseLunisolarCalendar(datetime);
        }

        [UniApi(typeof(ToolsUniApi), UniApiPlatform.All, "不需要MonoBehaviour即可启动协程，记得填写对应的refObj，以保证协程在refObj被销毁的时候同时中断。\n返回值是uno框架给的一个协程id，用于临时中断时传参用的。")]
        public static uint CoroutineStart(IEnumerator coroutine, UnityEngine.Object refObj)
        {
            // The returned id and the refObj are the two keys the CoroutineStop overloads accept.
            return LazyMonoSingleton<EasyCoroutine>.Ins.StartCoroutine(coroutine, refObj);
        }

        [UniApi(typeof(ToolsUniApi), UniApiPlatform.All, "停止uno框架帮你启动的协程。")]
        public static void CoroutineStop(object refObj)
        {
            LazyMonoSingleton<EasyCoroutine>.Ins.StopCoroutine(refObj);
        }

        /// <summary>
        /// A uint argument picks this overload. An id held in an int variable has no implicit
        /// conversion to uint, so it binds to the object overload instead.
        /// </summary>
        [UniApi(typeof(ToolsUniApi), UniApiPlatform.All, "停止uno框架帮你启动的协程。")]
        public static void CoroutineStop(uint coroutineID)
        {
            LazyMonoSingleton<EasyCoroutine>.Ins.StopCoroutine(coroutineID);
        }

        [UniApi(typeof(ToolsUniApi), UniApiPlatform.All, "确认指定时间是否处于中国法定节假日内（包含农历节假日和广泛意义上的寒暑假）。")]
        public static bool IsInHoliday(DateTime datetime)
        {
            return HolidayUtil.IsInHoliday(datetime);
        }

        [UniApi(typeof(ToolsUniApi), UniApiPlatform.All, "获取指定时间的中国法定节假日数据。")]
        public static ChineseHoliday GetHoliday(DateTime datetime)
        {
            return HolidayUtil.GetHoliday(datetime);
        }

        [UniApi(typeof(ToolsUniApi), UniApiPlatform.All, "启动倒计时，在seconds秒之后会执行onComplete方法，只执行一次。")]
        public static SimpleTimer TimerTimeout(float seconds, Action onComplete)
        {
            // Without refObj, TimerSystem ties the timer to its hidden shared object, so it ends
            // only on completion or through TimerRemove(timer).
            return TimerSystem.Timeout(seconds, onComplete);
        }

        [UniApi(typeof(ToolsUniApi), UniApiPlatform.All, "启动倒计时，在seconds秒之后会执行onComplete方法，只执行一次。")]
        public static SimpleTimer TimerTimeout(float seconds, Action onComplete, UnityEngine.Object refObj)
        {
            // Once refObj is destroyed, the next frame drops the entry, and onComplete will not
            // run.
            return TimerSystem.Timeout(seconds, onComplete, refObj);
        }

        [UniApi(typeof(ToolsUniApi), UniApiPlatform.All, "启动计时器，每seconds秒都会执行onComplete方法，循环下去直到手动停止。")]
        public static SimpleTimer TimerInterval(float seconds, Action<int> onTrigger)
        {
            // With seconds set to 1, onTrigger receives 1, 2, 3 and so on, once per elapsed
            // second, several times in one frame if that frame is long.
            return TimerSystem.Interval(seconds, onTrigger);
        }

        [UniApi(typeof(ToolsUniApi), UniApiPlatform.All, "启动计时器，每seconds秒都会执行onComplete方法，循环下去直到手动停止。")]
        public static SimpleTimer TimerInterval(float seconds, Action<int> onTrigger, UnityEngine.Object refObj)
        {
            return TimerSystem.Interval(seconds, onTrigger, refObj);
        }

        [UniApi(typeof(ToolsUniApi), UniApiPlatform.All, "创建帧循环事件，每一个Update都会执行onFrameLoop，直到手动停止。")]
        public static SimpleTimer TimerFrameLoop(Action onFrameLoop)
        {
            // Calls onFrameLoop once per TimerSystem Update, starting with the next frame, until
            // the timer is removed.
            return TimerSystem.FrameLoop(onFrameLoop);
        }

        [UniApi(typeof(ToolsUniApi), UniApiPlatform.All, "创建帧循环事件，每一个Update都会执行onFrameLoop，直到手动停止。")]
        public static SimpleTimer TimerFrameLoop(Action onFrameLoop, UnityEngine.Object refObj)
        {
            return TimerSystem.FrameLoop(onFrameLoop, refObj);
        }

        [UniApi(typeof(ToolsUniApi), UniApiPlatform.All, "创建物理帧循环事件，每一个FixedUpdate都会执行onFrameLoop，直到手动停止。")]
        public static SimpleTimer TimerFixedFrameLoop(Action onFrameLoop)
        {
            return TimerSystem.FixedFrameLoop(onFrameLoop);
        }

        [UniApi(typeof(ToolsUniApi), UniApiPlatform.All, "创建物理帧循环事件，每一个FixedUpdate都会执行onFrameLoop，直到手动停止。")]
        public static SimpleTimer TimerFixedFrameLoop(Action onFrameLoop, UnityEngine.Object refObj)
        {
            return TimerSystem.FixedFrameLoop(onFrameLoop, refObj);
        }

        [UniApi(typeof(ToolsUniApi), UniApiPlatform.All, "停止正在运行的计时器（或帧循环）")]
        public static void TimerRemove(SimpleTimer timer)
        {
            // Only unregisters the timer; the SimpleTimer object itself still reports IsRunning.
            TimerSystem.RemoveTimer(timer);
        }

        [UniApi(typeof(ToolsUniApi), UniApiPlatform.All, "停止正在运行的计时器（或帧循环）")]
        public static void TimerRemove(object refObj)
        {
            // A SimpleTimer statically typed as object lands here and is matched as a reference
            // object, not as a timer.
            TimerSystem.RemoveTimer(refObj);
        }
    }
}
