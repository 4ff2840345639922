/*
 * Controls a speech evaluation session on one target type. No call order is enforced here, and
 * each method forwards at once. Progress and results come through UnityEvent objects fetched by
 * the getters, which callers subscribe to with AddListener, since Stop and Start return nothing.
 * The long Initialize and Start overloads send fourteen and fifteen values, and their type arrays
 * must match them position by position.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using static UniApi;

public static partial class UNI
{
    /// <summary>
    /// Speech evaluation through Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi in
    /// Assembly-CSharp, with no platform check. Results arrive through the UnityEvent getters, not
    /// through return values.
    /// </summary>
    public static class SpeechEval
    {
        //是否可用
        public static bool IsAvaliable()
        {
            // (bool) unboxing throws on a null result, so this check does not fall back to false.
            return (bool)ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi",
                    "IsAvaliable",
                    null,
                    null
                    );
        }
        //是否正在语音测评
        public static bool IsEvaluating()
        {
            // Unboxed like IsAvaliable and read fresh from the target on every call.
            return (bool)ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi",
                    "IsEvaluating",
                    null,
                    null
                    );
        }
        //初始化测评设置
        public static void Initialize()
        {
            // Sends null arrays, describing the target's Initialize with no parameters, so the
            // target's own settings apply.
            ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi",
                    "Initialize",
                    null,
                    null
                    );
        }
        //初始化测评设置
        public static void Initialize(
            bool isLogEnable, bool isOutputLog, int logLevel, string userId, bool isOpenVAD,
            int frontVADTime, int backVADTime, bool isOpenVolume, bool isOpenRealTimeMode,
            int serverTimeout, int connectTimeout, int sampleRate,
            int sampleBytes, int channel)
        {
            // The fourteen values line up by position with the type array. Entry 4 is userId with
            // typeof(string), entries 6 and 7 are frontVADTime and backVADTime as int, and entry
            // 14 is channel. Adding a parameter means inserting at the same index in both arrays.
            ReflectInvoke(
                    "Assembly-CSharp", 
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi",
                    "Initialize",
                    new object[] {
                        isLogEnable, isOutputLog,logLevel,userId,isOpenVAD,
                        frontVADTime,backVADTime,isOpenVolume,isOpenRealTimeMode,
                        serverTimeout,connectTimeout,sampleRate,
                        sampleBytes,channel 
                    },
                    new System.Type[] {
                        typeof(bool),typeof(bool),typeof(int),typeof(string),typeof(bool),
                        typeof(int),typeof(int),typeof(bool),typeof(bool),
                        typeof(int),typeof(int),typeof(int),
                        typeof(int),typeof(int) 
                    }
                    );
        }


        //开始语音测评
        public static void Start(int evalType, String refText)
        {
            // evalType is an int, not an enum, so any int reaches the target with no check here.
            ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi", 
                    "Start",
                    new object[] { evalType, refText },
                    new System.Type[] {typeof(int),typeof(string) }
                    );
        }


        //开始语音测评
        public static void Start(
            int evalType, String refText, int rank,
            bool symbol, float precision, float rateScale, int typeThreshold,
            bool phdet, bool feedback, bool syllable, bool syldet, String phones,
            bool outputPhones, int enableCompareAudio, String stdAudioUrl)
        {
            // Fifteen values. The floats precision and rateScale are entries 5 and 6, and
            // enableCompareAudio is an int at entry 14, between the bool outputPhones and the
            // string stdAudioUrl. A double literal such as 0.5 does not convert to float, so
            // callers write 0.5f.
            ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi", 
                    "Start",
                    new object[] {
                        evalType, refText,rank,symbol,precision,rateScale,
                        typeThreshold,phdet,feedback,syllable,syldet,phones,
                        outputPhones,enableCompareAudio,stdAudioUrl
                    },
                    new System.Type[] {
                        typeof(int),typeof(string),typeof(int),typeof(bool),typeof(float),typeof(float),
                        typeof(int),typeof(bool),typeof(bool),typeof(bool),typeof(bool),typeof(string),
                        typeof(bool),typeof(int),typeof(string)
                    }
                    );
        }

        public static void RequestRecordPermission(Action<bool> onResult)
        {
            // The answer arrives through onResult, not a return value. The wrapper returns as soon
            // as the call does.
            ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi",
                    "RequestRecordPermission",
                    new object[] { onResult },
                    new System.Type[] { typeof(Action<bool>) }
                    );
        }

        //结束语音测评,并返回结果
        public static void Stop()
        {
            // Stop returns nothing, so any result has to be read from the events, such as the one
            // GetResultEvent returns.
            ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi",
                    "Stop",
                    null,
                    null
                    );
        }

        //取消语音测评
        public static void Cancel()
        {
            // Same parameterless shape as Stop, under another method name string.
            ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi",
                    "Cancel",
                    null,
                    null
                    );
        }

        //获取录音文件全路径
        public static String GetSoundPath()
        {
            // The (String) cast passes a null result through.
            return (String)ReflectInvoke(
                    "Assembly-CSharp", 
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi", 
                    "GetSoundPath", 
                    null, 
                    null
                    );
        }

        //播放录音
        public static void PlaybackSpeech(Action onComplete)
        {
            // onComplete is passed as an Action, and a null is still sent as an argument.
            ReflectInvoke(
                    "Assembly-CSharp", 
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi", 
                    "PlaybackSpeech",
                    new object[] { onComplete },
                    new System.Type[] { typeof(Action) }
                    );
        }
        //结束语音播放
        public static void StopPlaybackSpeech()
        {
            // Parameterless, like Stop and Cancel. It does not take the onComplete given to
            // PlaybackSpeech.
            ReflectInvoke(
                    "Assembly-CSharp", 
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi", 
                    "StopPlaybackSpeech", 
                    null, 
                    null
                    );
        }

        //销毁语音测评
        public static void Destroy()
        {
            ReflectInvoke(
                    "Assembly-CSharp", 
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi", 
                    "Destroy", 
                    null,
                    null
                    );
        }

        public static UnityEngine.Events.UnityEvent GetReadyEvent()
        {
            // Each event getter calls the target anew and casts the result to its UnityEvent type.
            // Listeners are added with AddListener on what comes back, and a null result would
            // make that call throw.
            return (UnityEngine.Events.UnityEvent)ReflectInvoke(
                    "Assembly-CSharp", 
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi", 
                    "GetReadyEvent", 
                    null, 
                    null
                    );
        }



        public static UnityEngine.Events.UnityEvent GetBeginEvent()
        {
            // A parameterless UnityEvent, so its listeners take no arguments.
            return (UnityEngine.Events.UnityEvent)ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi",
                    "GetBeginEvent",
                    null,
                    null
                    );
        }

        public static UnityEngine.Events.UnityEvent GetStopEvent()
        {
            return (UnityEngine.Events.UnityEvent)ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi", 
                    "GetStopEvent", 
                    null,
                    null
                    );
        }

        public static UnityEngine.Events.UnityEvent GetPlaybackCompleteEvent()
        {
            return (UnityEngine.Events.UnityEvent)ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi", 
                    "GetPlaybackCompleteEvent", 
                    null,
                    null
                    );
        }

        public static UnityEngine.Events.UnityEvent GetFrontVADTimeoutEvent()
        {
            // Front and back VAD timeouts are separate events. The times themselves are only set
            // through the long Initialize overload.
            return (UnityEngine.Events.UnityEvent)ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi",
                    "GetFrontVADTimeoutEvent", 
                    null,
                    null
                    );
        }

        public static UnityEngine.Events.UnityEvent GetBackVADTimeoutEvent()
        {
            return (UnityEngine.Events.UnityEvent)ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi", 
                    "GetBackVADTimeoutEvent", 
                    null,
                    null
                    );
        }

        public static UnityEngine.Events.UnityEvent GetRecordTimeoutEvent()
        {
            return (UnityEngine.Events.UnityEvent)ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi", 
                    "GetRecordTimeoutEvent", 
                    null,
                    null
                    );
        }

        public static UnityEngine.Events.UnityEvent<String> GetErrorEvent()
        {
            // UnityEvent<String> listeners receive one string.
            return (UnityEngine.Events.UnityEvent<String>)ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi",
                    "GetErrorEvent", 
                    null,
                    null
                    );
        }

        public static UnityEngine.Events.UnityEvent<String> GetRealtimeEvalEvent()
        {
            // GetRealtimeEvalEvent, GetVolumeUpdateEvent and GetResultEvent all carry one string.
            // A listener written for one fits any of them, so subscribing to the wrong getter
            // still compiles.
            return (UnityEngine.Events.UnityEvent<String>)ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi", 
                    "GetRealtimeEvalEvent", 
                    null,
                    null
                    );
        }

        public static UnityEngine.Events.UnityEvent<String> GetVolumeUpdateEvent()
        {
            return (UnityEngine.Events.UnityEvent<String>)ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi", 
                    "GetVolumeUpdateEvent", 
                    null,
                    null
                    );
        }

        public static UnityEngine.Events.UnityEvent<String> GetResultEvent()
        {
            return (UnityEngine.Events.UnityEvent<String>)ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi", 
                   "GetResultEvent",
                   null,
                   null
                    );
        }

        public static UnityEngine.Events.UnityEvent<int, String> GetEndEvent()
        {
            // The only two-argument event here: a listener must be a UnityAction<int, String>,
            // taking the int first and the string second.
            return (UnityEngine.Events.UnityEvent<int, String>)ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi", 
                   "GetEndEvent",
                   null,
                   null
                    );
        }

        //获取录音文件路径
        public static UnityEngine.Events.UnityEvent<String> GetResultFileNameEvent()
        {
            // Also a UnityEvent<String>, separate from GetSoundPath, which returns a path
            // directly.
            return (UnityEngine.Events.UnityEvent<String>)ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi", 
                   "GetResultFileNameEvent",
                   null,
                   null
                    );
        }
    }
}
