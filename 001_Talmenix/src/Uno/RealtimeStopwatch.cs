/*
 * Measures wall-clock time with DateTime.Now across pauses by adding each running segment to a
 * TimeSpan, and logs the total in seconds on Stop. Start must come before Pause, Resume or Stop,
 * which otherwise throw InvalidOperationException. Dispose stops a running watch, so wrapping code
 * in a using block times it and logs the result.
 */
using System;
using Object = UnityEngine.Object;

namespace Talmenix.Uno
{
    /// <summary>
    /// 基于现实时间的计时器（秒表）
    /// </summary>
    public class RealtimeStopwatch : IDisposable
    {
        public RealtimeStopwatch(string description, bool startImmediately = true)
        {
            this._desc = description;
            if (startImmediately)
            {
                this.Start();
            }
        }

        public bool Paused { get; private set; }
        public bool IsRunning { get; private set; }

        /// <summary>
        /// 开始计时
        /// </summary>
        public virtual void Start()
        {
            // Restarting clears the elapsed total and any pause.
            this.IsRunning = true;
            this.Paused = false;
            this._time = DateTime.Now;
            this._lastTimeSpan = new TimeSpan();
        }

        /// <summary>
        /// 将统计暂停
        /// </summary>
        public virtual void Pause()
        {
            CheckIsRunning();

            // Adds the segment since the last Start or Resume to the total. For example, 2 s
            // running, a pause, 3 s waiting, a resume and 1 s running give 3 s.
            TimeSpan span = DateTime.Now - _time;
            _lastTimeSpan += span;
            this.Paused = true;
        }

        /// <summary>
        /// 将统计继续
        /// </summary>
        public virtual void Resume()
        {
            CheckIsRunning();

            // Opens a new segment from now, so time spent paused is never counted.
            _time = DateTime.Now;
            this.Paused = false;
        }

        /// <summary>
        /// 停止统计，
        /// 可以手动调用一次来停止（将displayResult设置为true可获得统计）
        /// 也可以用using()来自动调用
        /// </summary>
        /// <param name="displayResult">是否显示统计结果</param>
        public virtual void Stop(bool displayResult = true)
        {
            CheckIsRunning();

            // While paused, the last segment was already added by Pause, so adding it again here
            // would count it twice.
            if (!this.Paused)
            {
                TimeSpan span = DateTime.Now - _time;
                _lastTimeSpan += span;
            }

            this.IsRunning = false;

            if (displayResult)
            {
                DisplayResult();
            }

            // The total is cleared after display, so DisplayResult shows zero if it is called
            // after Stop returns.
            _lastTimeSpan = new TimeSpan();
        }

        public virtual void DisplayResult()
        {
            // Divides milliseconds by 1000 and prints four decimals: 1234.5 ms is shown as "1.2345
            // seconds".
            ULog.Info(this._desc + "\n" + "took: " + (this._lastTimeSpan.TotalMilliseconds / 1000).ToString("F4") + " seconds.");
        }

        private void CheckIsRunning()
        {
            if (!this.IsRunning)
            {
                throw new InvalidOperationException("Stopwatch is not Started yet!");
            }
        }

        protected string _desc;
        protected DateTime _time;
        protected TimeSpan _lastTimeSpan;

        //-----------------------------------dispose--------------------------------------
        public void Dispose()
        {
            if (this.IsRunning)
            {
                this.Stop();
            }
        }
    }
}
