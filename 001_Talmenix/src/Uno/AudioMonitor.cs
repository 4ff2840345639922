using DG.Tweening;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// Sits beside every AudioSource that AudioMaster hands out: waits out the delay, starts the
    /// source, fades it in, fades it out before its end or before a pause, and ends the AudioData
    /// once the source has stopped. Counts unscaled time, as the source does.
    /// </summary>
    public class AudioMonitor : MonoBehaviour
    {
        private float _wait;
        private bool _waiting;
        private bool _started;
        // the volume ramp of a fade in, or of a fade out before a pause
        private float _fade = 1, _from, _to, _rampTime, _rampAt;
        private object _ease;
        private bool _pausing;

        public AudioData Data { get; set; }
        public AudioFadeOptions FadeOptions { get; set; }

        private float InVolume { get { return FadeOptions != null ? FadeOptions.FadeInVolume : 1; } }

        public void ReStart(float delay)
        {
            _wait = delay;
            _waiting = true;
            _started = false;
            _pausing = false;
            _rampTime = 0;
            // A fade-in starts from silence; without one, the source plays straight at the fade-in
            // volume.
            _fade = FadeOptions != null && FadeOptions.FadeInTime > 0 ? 0 : InVolume;
        }

        public void UpdateImmediately()
        {
            Tick(0);
        }

        private void Update()
        {
            Tick(Time.unscaledDeltaTime);
        }

        internal void Play(float delay)
        {
            // Play on a source that is already running resumes it instead of restarting it.
            if (_started && Data.Source.isPlaying)
            {
                UnPause();
                return;
            }
            ReStart(delay);
            Tick(0);
        }

        internal void Pause(bool immediate)
        {
            // With no fade-out, or before the source has started, pausing happens at once.
            if (immediate || !_started || FadeOptions == null || FadeOptions.FadeOutTime <= 0)
            {
                _pausing = false;
                Data.Source.Pause();
                return;
            }
            Ramp(0, FadeOptions.FadeOutTime, FadeOptions.FadeOutOption);
            // _pausing keeps Tick running while the data is paused, so the ramp can end and then
            // pause the source.
            _pausing = true;
        }

        internal void UnPause()
        {
            _pausing = false;
            Data.Source.UnPause();
            if (FadeOptions != null && FadeOptions.FadeInTime > 0)
                Ramp(InVolume, FadeOptions.FadeInTime, FadeOptions.FadeInOption);
            else
            {
                _rampTime = 0;
                _fade = InVolume;
            }
            ApplyVolume();
        }

        private void Tick(float dt)
        {
            AudioData data = Data;
            AudioSource src = data != null ? data.Source : null;
            if (src == null)
                return;

            // Stopped, or played to its end.
            if (data.IsStopped || (_started && !data.IsPaused && !src.isPlaying))
            {
                data.Finish();
                return;
            }
            if (data.IsPaused && !_pausing)
                return;

            if (_waiting)
            {
                // The delay is counted in unscaled time, so a time-scale of 0 does not hold it
                // back.
                _wait -= dt;
                if (_wait <= 0)
                {
                    _waiting = false;
                    _started = true;
                    src.Play();
                    if (FadeOptions != null && FadeOptions.FadeInTime > 0)
                        Ramp(InVolume, FadeOptions.FadeInTime, FadeOptions.FadeInOption);
                }
            }
            else if (_rampTime > 0)
            {
                _rampAt += dt;
                // For example, 0.3 s into a 1.2 s ramp gives p = 0.25.
                float p = Mathf.Clamp01(_rampAt / _rampTime);
                _fade = Evaluate(_from, _to, p, _ease);
                if (p >= 1)
                {
                    _rampTime = 0;
                    if (_pausing)
                    {
                        _pausing = false;
                        src.Pause();
                    }
                }
            }
            ApplyVolume();
        }

        internal void ApplyVolume()
        {
            AudioSource src = Data != null ? Data.Source : null;
            if (src == null)
                return;

            float v = _fade;
            // The fade out before the end follows the play position.
            if (FadeOptions != null && FadeOptions.FadeOutTime > 0 && !src.loop && src.clip != null)
            {
                // For example, a 10 s clip at 8.5 s with a 2 s fade-out leaves 1.5 s, which is a
                // progress of 0.25. A linear fade-in volume of 1 then gives 0.75.
                float rest = src.clip.length - src.time;
                if (rest < FadeOptions.FadeOutTime)
                    v = Mathf.Min(v, Evaluate(InVolume, 0, 1 - rest / FadeOptions.FadeOutTime, FadeOptions.FadeOutOption));
            }
            src.volume = Data.Volume * v;
        }

        private void Ramp(float to, float time, object ease)
        {
            // A new ramp starts from the current volume, so interrupting another ramp does not
            // jump.
            _from = _fade;
            _to = to;
            _rampTime = time;
            _rampAt = 0;
            _ease = ease;
        }

        // An AudioFadeOptions ease is a DOTween Ease, an AnimationCurve or null (linear).
        private static float Evaluate(float from, float to, float p, object ease)
        {
            if (ease is Ease)
                return DOVirtual.EasedValue(from, to, p, (Ease)ease);
            AnimationCurve curve = ease as AnimationCurve;
            return from + (to - from) * (curve != null ? curve.Evaluate(p) : p);
        }
    }
}
