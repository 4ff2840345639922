/*
 * A callback timer that its owner drives by calling Update each frame, or FixedUpdate for the
 * fixed-step mode; it raises OnTrigger with the running trigger count. Timeout fires once after
 * the set seconds and stops. Interval fires every period and keeps running. FrameLoop fires on
 * each Update, and FixedFrameLoop fires on each FixedUpdate. Start arms the timer and throws if it
 * is already running. Stop ends it; Reset also clears time, progress and count.
 */
using System;
using UnityEngine;

namespace Talmenix.Uno
{
    public class SimpleTimer
    {
        public SimpleTimer(SimpleTimerMode mode = SimpleTimerMode.Timeout)
        {
            this.Mode = mode;
        }

        public event Action<int> OnTrigger;

        /// <summary>
        /// 计时器是否正在运行
        /// </summary>
        public bool IsRunning { get; private set; }

        /// <summary>
        /// 计时器是否已完成
        /// </summary>
        public bool Completed
        {
            get
            {
                // Only a Timeout can be Completed. Update pins currentTime to Time when the
                // deadline passes, so the ratio is exactly 1; a Stop before the deadline leaves
                // progress below 1, and the timer is not reported complete.
                return Mode == SimpleTimerMode.Timeout && !IsRunning && this.Progress == 1;
            }
        }

        /// <summary>
        /// 初始时间
        /// </summary>
        public float Time { get; private set; }

        /// <summary>
        /// 已经触发的次数
        /// </summary>
        public int TriggerTimes { get; private set; }

        /// <summary>
        /// 计时器的工作模式
        /// </summary>
        public SimpleTimerMode Mode { get; private set; }

        private float currentTime;
        /// <summary>
        /// 计时器的完成进度
        /// </summary>
        public float Progress
        {
            get
            {
                // A zero duration would divide by zero, so progress reports 0 for frame loops and
                // unstarted timers, and 1 for a zero Timeout that has fired.
                if (Time == 0) return Mode == SimpleTimerMode.Timeout && !IsRunning && TriggerTimes > 0 ? 1 : 0;
                return currentTime / Time;
            }
        }

        /// <summary>
        /// 开始计时器
        /// </summary>
        /// <param name="time">时间，单位：秒</param>
        public void Start(float time)
        {
            if (IsRunning)
            {
                throw new InvalidOperationException("SimpleTimer is already running");
            }

            // A negative duration is taken as its absolute value, so Start(-2) behaves like
            // Start(2).
            if (time < 0)
            {
                time = -time;
            }

            Time = time;
            currentTime = 0;
            IsRunning = true;
        }

        public void Update()
        {
            // Uses Unity's frame delta, which is scaled by timeScale, so the timer follows game
            // time.
            Update(UnityEngine.Time.deltaTime);
        }

        //需要自己手动维护
        public void Update(float time)
        {
            if (!IsRunning)
            {
                return;
            }

            if (Mode == SimpleTimerMode.FixedFrameLoop)
            {
            }
            else if (Mode == SimpleTimerMode.FrameLoop)
            {
                TriggerTimes++;
                Trigger();
            }
            else
            {
                // A zero duration fires once per Update in Interval mode without ever stopping; in
                // Timeout mode it fires on the first Update and stops.
                if (Time == 0)
                {
                    TriggerTimes++;
                    Trigger();

                    if (Mode == SimpleTimerMode.Timeout)
                    {
                        IsRunning = false;
                    }
                }
                else
                {
                    currentTime += time;

                    //如果到达设置的时间了
                    if (currentTime >= Time)
                    {
                        TriggerTimes++;
                        Trigger();

                        // Catch-up example: an interval of 0.5 s and a 1.3 s frame raise counts 1
                        // and 2 in one Update, leaving 0.3 s toward the next trigger.
                        if (Mode == SimpleTimerMode.Interval)
                        {
                            //多除尽几次，也就是把多触发的给补回来
                            currentTime -= Time;
                            while (currentTime >= Time)
                            {
                                TriggerTimes++;
                                Trigger();
                                currentTime -= Time;//补除法
                            }
                        }
                        else
                        {
                            currentTime = Time; //这一步用于手动调用Update，而不是依赖Unity的Update方法
                            IsRunning = false;
                        }
                    }
                }
            }
        }

        public void FixedUpdate()
        {
            if (!IsRunning)
            {
                return;
            }

            if (Mode == SimpleTimerMode.FixedFrameLoop)
            {
                TriggerTimes++;
                Trigger();
            }
        }

        /// <summary>
        /// Without resetData, Time and TriggerTimes are kept; a later Start sets a new Time and
        /// zero progress but keeps counting triggers from the old total.
        /// </summary>
        public void Stop(bool resetData = false)
        {
            this.IsRunning = false;
            if (resetData)
                Reset();
        }

        public void Reset()
        {
            if (IsRunning)
            {
                Stop(false);
            }

            Time = 0;
            currentTime = 0;
            TriggerTimes = 0;
        }

        /// <summary>
        /// An exception from a subscriber is logged so it cannot break the caller's update loop;
        /// subscribers after the failing one in the same invocation list are skipped for that
        /// trigger.
        /// </summary>
        private void Trigger()
        {
            try
            {
                OnTrigger?.Invoke(this.TriggerTimes);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
    }
}
