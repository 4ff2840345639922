/*
 * Routes log calls to Unity's console, either at once or later. Calls made on the main thread
 * write straight away. Calls from any other thread are queued, each paired with the method that
 * was called. Update drains that queue and replays each call. Update only runs once Init has
 * registered it with the frame loop, and that registration happens only from the main thread.
 */
using System.Diagnostics;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Assertions;

namespace Talmenix.Uno {
    public class UnityULogger : IULog, ICustomLogEndPoint {
        private class DelayLogData {
            public readonly LogFunction fn;
            public readonly object[] objs;
            public DelayLogData(LogFunction fn, object[] objs) {
                this.fn = fn;
                this.objs = objs;
            }
        }
        private delegate void LogFunction(object[] objs);
        /// <summary>
        /// Stays false until Init runs on the main thread, so every log call retries registration
        /// until one comes from that thread.
        /// </summary>
        private bool _inited;

        private ConcurrentQueue<DelayLogData> _delayLogDataList = new ConcurrentQueue<DelayLogData>();
        public UnityULogger() {
            Init();
        }

        private void Init() {
            if(ThreadHelper.IsMainThread()) {
                TimerSystem.FrameLoop(this, Update);
                _inited = true;
            }
        }

        public void Info(params object[] objs) {
            Debug(objs);
        }
        public void Debug(params object[] objs) {
            if(!_inited) Init();
            if(ThreadHelper.IsMainThread()) {
                UnityEngine.Debug.Log(CombineObjs(objs));
            } else {
                // Re-queues this same method, so when Update replays it on the main thread it
                // takes the direct branch.
                _delayLogDataList.Enqueue(new DelayLogData(Debug, objs));
            }
        }
        public void Warning(params object[] objs) {
            if(!_inited) Init();

            if(ThreadHelper.IsMainThread()) {
                UnityEngine.Debug.LogWarning(CombineObjs(objs));
            } else {
                _delayLogDataList.Enqueue(new DelayLogData(Warning, objs));
            }
        }
        public void Error(params object[] objs) {
            if(!_inited) Init();
            if(ThreadHelper.IsMainThread()) {
                UnityEngine.Debug.LogError(CombineObjs(objs));
            } else {
                _delayLogDataList.Enqueue(new DelayLogData(Error, objs));
            }
        }
        public void Exception(params object[] objs) {
            if(!_inited) Init();
            if(ThreadHelper.IsMainThread()) {
                // Only the Exception instances are logged; any other objects are silently skipped.
                foreach(var obj in objs) {
                    var exception = obj as System.Exception;
                    if(exception != null) {
                        UnityEngine.Debug.LogException(exception);
                    }
                }
            } else {
                _delayLogDataList.Enqueue(new DelayLogData(Exception, objs));
            }
        }
        private string CombineObjs(object[] objs) {
            // Nulls become the text "null", so ("a", null, 3) gives "a null 3".
            var strArr = objs.Select(a => a == null ? "null" : a.ToString()).ToArray();
            return string.Join(" ", strArr);
        }
        private void Update () {
            DelayLogData delayLogData;
            // Keeps dequeuing until the queue is empty, so entries added by other threads during
            // the loop are also flushed this frame.
            while(_delayLogDataList.TryDequeue(out delayLogData)) {
                delayLogData.fn(delayLogData.objs);
            }
        }

    }
}
