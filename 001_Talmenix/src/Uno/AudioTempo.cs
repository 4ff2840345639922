using System;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// 节拍: follows an audio's play position (loops included) and raises OnTempo on every bar
    /// with the bar number, or on every beat with the beat's place in its bar (0 = first).
    /// </summary>
    public class AudioTempo : MonoBehaviour
    {
        public enum TriggerMode
        {
            EveryBar,
            EveryBeat,
        }

        private AudioData _data;
        private float _beatTime;
        private int _meter;
        private TriggerMode _mode;
        private int _lastBeat = -1;
        private int _loops;
        private float _lastTime;

        public event Action<int> OnTempo;

        /// <param name="meterType">拍号: beats in a bar</param>
        public void SetData(AudioData data, float bpm, int meterType, TriggerMode triggerMode)
        {
            _data = data;
            _beatTime = bpm > 0 ? 60f / bpm : 0;
            _meter = Math.Max(1, meterType);
            _mode = triggerMode;
        }

        private void Update()
        {
            AudioSource src = _data != null ? _data.Source : null;
            if (src == null || src.clip == null || !src.isPlaying || _beatTime <= 0)
                return;

            if (src.time < _lastTime)
                _loops++;
            _lastTime = src.time;

            int beat = (int)((_loops * src.clip.length + src.time) / _beatTime);
            if (beat == _lastBeat)
                return;
            _lastBeat = beat;

            if (_mode == TriggerMode.EveryBeat)
                OnTempo?.Invoke(beat % _meter);
            else if (beat % _meter == 0)
                OnTempo?.Invoke(beat / _meter);
        }
    }
}
