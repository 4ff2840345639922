/*
 * Wraps coroutine, timer, holiday and calendar helpers on one target type. CoroutineStart returns
 * a uint that CoroutineStop(uint) accepts. The timer calls return a SimpleTimer that
 * TimerRemove(SimpleTimer) accepts. Each timer kind also has a refObj overload, and
 * TimerRemove(object) and CoroutineStop(object) take such a reference. The holiday and calendar
 * calls take a DateTime by value.
 */
using System;
using System.Collections;
using UnityEngine;
using static UniApi;

/// <summary>
/// 时间相关的一些工具
/// </summary>
public static partial class UNI
{

    /// <summary>
    /// Coroutines, timers, holidays and the lunisolar calendar, forwarded to
    /// Talmenix.Uno.ToolsUniApi in bb-uno.
    /// </summary>
    public static class Tools
    {
        //创建一个农历时间的对象
        public static Talmenix.Uno.ChineseLunisolarCalendar CreateChineseCalendar(DateTime datetime)
        {
            // DateTime is a struct, so it is boxed into the argument array. The result goes
            // through a plain cast to the calendar type.
            return (Talmenix.Uno.ChineseLunisolarCalendar)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.ToolsUniApi",
                    "CreateChineseCalendar",
                    new object[] { datetime },
                    new System.Type[] { typeof(DateTime) }
                    );
        }

        //启动一个协同
        public static uint CoroutineStart(IEnumerator coroutine, UnityEngine.Object refObj)
        {
            // (uint) unboxing needs a boxed uint exactly, so a boxed int result throws
            // InvalidCastException.
            return (uint)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.ToolsUniApi",
                    "CoroutineStart",
                    new object[] { coroutine, refObj },
                    new System.Type[] { typeof(IEnumerator), typeof(UnityEngine.Object) }
                    );
        }

        //停止与协同相关联的所有协同
        public static void CoroutineStop(object refObj)
        {
            // Overload choice matters here. CoroutineStop(5) with a constant binds to the uint
            // form, because uint converts to object and is the better target. An int variable has
            // no implicit conversion to uint, so it binds to this object form and sends a boxed
            // int typed {object}.
            ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.ToolsUniApi",
                    "CoroutineStop",
                    new object[] { refObj },
                    new System.Type[] { typeof(object) }
                    );
        }


        //根据ID号停止协同
        public static void CoroutineStop(uint coroutineID)
        {
            // Pass the value CoroutineStart returned, or cast an int to uint, to reach this
            // overload.
            ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.ToolsUniApi",
                    "CoroutineStop",
                    new object[] { coroutineID },
                    new System.Type[] { typeof(uint) }
                    );
        }

        //根据日期判断这一天是否是一个节日，如果非节日，也许是一段小长假
        public static bool IsInHoliday(DateTime datetime)
        {
            // IsInHoliday and GetHoliday take the same boxed DateTime. The first unboxes a bool,
            // while the second casts to ChineseHoliday.
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.ToolsUniApi",
                    "IsInHoliday",
                    new object[] { datetime },
                    new System.Type[] { typeof(DateTime) }
                    );
        }

        //根据日期取节日,节日可能有小长假
        public static Talmenix.Uno.ChineseHoliday GetHoliday(DateTime datetime)
        {
            return (Talmenix.Uno.ChineseHoliday)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.ToolsUniApi",
                    "GetHoliday",
                    new object[] { datetime },
                    new System.Type[] { typeof(DateTime) }
                    );
        }


        // 倒计时
        public static Talmenix.Uno.SimpleTimer TimerTimeout(float seconds, Action onComplete)
        {
            // seconds is a float: TimerTimeout(2, cb) converts the int 2 to 2f at compile time
            // before boxing, so the type array's typeof(float) still matches.
            return (Talmenix.Uno.SimpleTimer)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.ToolsUniApi",
                    "TimerTimeout",
                    new object[] { seconds, onComplete },
                    new System.Type[] { typeof(float), typeof(Action) }
                    );
        }

        public static Talmenix.Uno.SimpleTimer TimerTimeout(float seconds, Action onComplete, UnityEngine.Object refObj)
        {
            // The refObj overload adds a UnityEngine.Object as the third entry. The same object
            // can later go to TimerRemove(object).
            return (Talmenix.Uno.SimpleTimer)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.ToolsUniApi",
                    "TimerTimeout",
                    new object[] { seconds, onComplete, refObj },
                    new System.Type[] { typeof(float), typeof(Action), typeof(UnityEngine.Object) }
                    );
        }

        // 周期调用
        public static Talmenix.Uno.SimpleTimer TimerInterval(float seconds, Action<int> onTrigger)
        {
            // onTrigger takes an int and is described as Action<int> in the type array, so a plain
            // Action callback does not fit here.
            return (Talmenix.Uno.SimpleTimer)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.ToolsUniApi",
                    "TimerInterval",
                    new object[] { seconds, onTrigger },
                    new System.Type[] { typeof(float), typeof(Action<int>) }
                    );
        }

        public static Talmenix.Uno.SimpleTimer TimerInterval(float seconds, Action<int> onTrigger, UnityEngine.Object refObj)
        {
            return (Talmenix.Uno.SimpleTimer)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.ToolsUniApi",
                    "TimerInterval",
                    new object[] { seconds, onTrigger, refObj },
                    new System.Type[] { typeof(float), typeof(Action<int>), typeof(UnityEngine.Object) }
                    );
        }

        // 逐帧循环
        public static Talmenix.Uno.SimpleTimer TimerFrameLoop(Action onFrameLoop)
        {
            // Takes no time argument; only the callback is sent, plus refObj in the overload
            // below.
            return (Talmenix.Uno.SimpleTimer)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.ToolsUniApi",
                    "TimerFrameLoop",
                    new object[] { onFrameLoop },
                    new System.Type[] { typeof(Action) }
                    );
        }

        public static Talmenix.Uno.SimpleTimer TimerFrameLoop(Action onFrameLoop, UnityEngine.Object refObj)
        {
            return (Talmenix.Uno.SimpleTimer)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.ToolsUniApi",
                    "TimerFrameLoop",
                    new object[] { onFrameLoop, refObj },
                    new System.Type[] { typeof(Action), typeof(UnityEngine.Object) }
                    );
        }


        // 固定逐帧循环
        public static Talmenix.Uno.SimpleTimer TimerFixedFrameLoop(Action onFrameLoop)
        {
            // Same shapes as TimerFrameLoop, under the TimerFixedFrameLoop name string.
            return (Talmenix.Uno.SimpleTimer)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.ToolsUniApi",
                    "TimerFixedFrameLoop",
                    new object[] { onFrameLoop },
                    new System.Type[] { typeof(Action) }
                    );
        }

        public static Talmenix.Uno.SimpleTimer TimerFixedFrameLoop(Action onFrameLoop, UnityEngine.Object refObj)
        {
            return (Talmenix.Uno.SimpleTimer)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.ToolsUniApi",
                    "TimerFixedFrameLoop",
                    new object[] { onFrameLoop, refObj },
                    new System.Type[] { typeof(Action), typeof(UnityEngine.Object) }
                    );
        }

        public static void TimerRemove(Talmenix.Uno.SimpleTimer timer)
        {
            // A SimpleTimer argument binds here, since SimpleTimer converts to object and is the
            // better match. The same timer held in a variable typed object binds to the object
            // form below instead.
            ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.ToolsUniApi",
                    "TimerRemove",
                    new object[] { timer },
                    new System.Type[] { typeof(Talmenix.Uno.SimpleTimer) }
                    );
        }
        public static void TimerRemove(object refObj)
        {
            // Takes a refObj given to an earlier timer call, described as object in the type
            // array.
            ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.ToolsUniApi",
                    "TimerRemove",
                    new object[] { refObj },
                    new System.Type[] { typeof(object) }
                    );
        }
    }
}
