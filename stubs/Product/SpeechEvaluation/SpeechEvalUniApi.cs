// Stand-in for the speech evaluation SDK bridge (Talmenix.Product.SpeechEvaluation.SpeechEvalUniApi): available once
// initialized; an evaluation runs from Start to Stop or Cancel with the SDK's events (ready, begin, stop). There is
// no evaluation service and nothing is recorded here, so a stopped evaluation ends with an error and no result, and
// playback completes at once.
using System;
using UnityEngine.Events;

namespace Talmenix.Product.SpeechEvaluation
{
    public static class SpeechEvalUniApi
    {
        const string NoService = "no speech evaluation service";
        static bool initialized, evaluating;
        static readonly UnityEvent ready = new UnityEvent(), begin = new UnityEvent(), stop = new UnityEvent(), playbackComplete = new UnityEvent(),
            frontVADTimeout = new UnityEvent(), backVADTimeout = new UnityEvent(), recordTimeout = new UnityEvent();
        static readonly UnityEvent<string> error = new UnityEvent<string>(), realtimeEval = new UnityEvent<string>(), volumeUpdate = new UnityEvent<string>(),
            result = new UnityEvent<string>(), resultFileName = new UnityEvent<string>();
        static readonly UnityEvent<int, string> end = new UnityEvent<int, string>();

        public static bool IsAvaliable() { return initialized; }
        public static bool IsEvaluating() { return evaluating; }

        public static void Initialize()
        {
            ProductCalls.Record("SpeechEval.Initialize");
            initialized = true;
            ready.Invoke();
        }

        public static void Initialize(bool isLogEnable, bool isOutputLog, int logLevel, string userId, bool isOpenVAD, int frontVADTime, int backVADTime,
            bool isOpenVolume, bool isOpenRealTimeMode, int serverTimeout, int connectTimeout, int sampleRate, int sampleBytes, int channel)
        {
            ProductCalls.Record("SpeechEval.Initialize", isLogEnable, isOutputLog, logLevel, userId, isOpenVAD, frontVADTime, backVADTime,
                isOpenVolume, isOpenRealTimeMode, serverTimeout, connectTimeout, sampleRate, sampleBytes, channel);
            initialized = true;
            ready.Invoke();
        }

        public static void Start(int evalType, string refText)
        {
            ProductCalls.Record("SpeechEval.Start", evalType, refText);
            Begin();
        }

        public static void Start(int evalType, string refText, int rank, bool symbol, float precision, float rateScale, int typeThreshold, bool phdet,
            bool feedback, bool syllable, bool syldet, string phones, bool outputPhones, int enableCompareAudio, string stdAudioUrl)
        {
            ProductCalls.Record("SpeechEval.Start", evalType, refText, rank, symbol, precision, rateScale, typeThreshold, phdet, feedback, syllable,
                syldet, phones, outputPhones, enableCompareAudio, stdAudioUrl);
            Begin();
        }

        static void Begin()
        {
            if (!initialized) { error.Invoke("not initialized"); return; }
            evaluating = true;
            begin.Invoke();
        }

        public static void RequestRecordPermission(Action<bool> onResult)
        {
            ProductCalls.Record("SpeechEval.RequestRecordPermission");
            onResult?.Invoke(true);
        }

        public static void Stop()
        {
            ProductCalls.Record("SpeechEval.Stop");
            if (!evaluating) return;
            evaluating = false;
            stop.Invoke();
            error.Invoke(NoService);
            end.Invoke(-1, NoService);
        }

        public static void Cancel() { ProductCalls.Record("SpeechEval.Cancel"); evaluating = false; }
        public static string GetSoundPath() { return null; }

        public static void PlaybackSpeech(Action onComplete)
        {
            ProductCalls.Record("SpeechEval.PlaybackSpeech");
            onComplete?.Invoke();
            playbackComplete.Invoke();
        }

        public static void StopPlaybackSpeech() { ProductCalls.Record("SpeechEval.StopPlaybackSpeech"); }
        public static void Destroy() { ProductCalls.Record("SpeechEval.Destroy"); initialized = evaluating = false; }

        public static UnityEvent GetReadyEvent() { return ready; }
        public static UnityEvent GetBeginEvent() { return begin; }
        public static UnityEvent GetStopEvent() { return stop; }
        public static UnityEvent GetPlaybackCompleteEvent() { return playbackComplete; }
        public static UnityEvent GetFrontVADTimeoutEvent() { return frontVADTimeout; }
        public static UnityEvent GetBackVADTimeoutEvent() { return backVADTimeout; }
        public static UnityEvent GetRecordTimeoutEvent() { return recordTimeout; }
        public static UnityEvent<string> GetErrorEvent() { return error; }
        public static UnityEvent<string> GetRealtimeEvalEvent() { return realtimeEval; }
        public static UnityEvent<string> GetVolumeUpdateEvent() { return volumeUpdate; }
        public static UnityEvent<string> GetResultEvent() { return result; }
        public static UnityEvent<string> GetResultFileNameEvent() { return resultFileName; }
        public static UnityEvent<int, string> GetEndEvent() { return end; }
    }
}
