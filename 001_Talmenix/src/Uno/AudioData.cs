using UnityEngine;
using UnityEngine.Events;

namespace Talmenix.Uno
{
    /// <summary>
    /// 一个正在播放(或等待异步加载)的音频. Its AudioMonitor starts it, fades it and ends it; at the
    /// end the channel disposes it and then Complete is raised.
    /// </summary>
    public class AudioData
    {
        /// <summary>
        /// 播放失败时返回的空数据
        /// </summary>
        public static readonly AudioData Empty = new AudioData(null, null, null, 0);

        private readonly AudioChannel _channel;
        private float _volume = 1;
        private bool _mute;
        private bool _callComplete = true;

        public AudioData(string key, AudioChannel channel, AudioSource source, int priority)
        {
            Key = key;
            _channel = channel;
            Priority = priority;
            if (channel != null)
                Load(source);
        }

        public string Key { get; private set; }
        public int Priority { get; private set; }
        public AudioSource Source { get; private set; }
        public bool IsEmpty { get { return _channel == null; } }
        public bool IsPaused { get; private set; }
        public bool IsDisposed { get; private set; }
        internal bool IsStopped { get; private set; }
        public UnityEvent Complete { get; } = new UnityEvent();

        public bool IsPlaying { get { return Source != null && Source.isPlaying; } }

        public float Length { get { return Source != null && Source.clip != null ? Source.clip.length : 0; } }

        /// <summary>
        /// A pooled source must still be the plain 2D one AudioMaster made (a spatial one is not
        /// reset by a later 2D play).
        /// </summary>
        public bool IsQualifiedForPooling
        {
            get { return Source != null && Source.spatialBlend == 0 && Source.GetComponent<AudioMonitor>() != null; }
        }

        public float Volume
        {
            get { return _volume; }
            set { _volume = value; if (Monitor != null) Monitor.ApplyVolume(); }
        }

        public bool Mute
        {
            get { return _mute; }
            set { _mute = value; if (Source != null) Source.mute = value; }
        }

        private AudioMonitor Monitor { get { return Source != null ? Source.GetComponent<AudioMonitor>() : null; } }

        /// <summary>
        /// 播放(或继续); a delay counts from now.
        /// </summary>
        public void Play(float delay = 0)
        {
            IsPaused = false;
            if (Monitor != null) Monitor.Play(delay);
        }

        /// <summary>
        /// 暂停. Not immediate: fades out over the FadeOutTime first.
        /// </summary>
        public void Pause(bool immediate)
        {
            IsPaused = true;
            if (Monitor != null) Monitor.Pause(immediate);
        }

        public void UnPause()
        {
            IsPaused = false;
            if (Monitor != null) Monitor.UnPause();
        }

        /// <summary>
        /// force: stop now; the monitor disposes it on its next update. Otherwise a looping audio
        /// stops looping and is disposed when it ends. callComplete: raise Complete on disposal.
        /// </summary>
        public void Stop(bool force, bool callComplete)
        {
            if (IsEmpty || IsDisposed)
                return;
            _callComplete = callComplete;
            if (Source == null)
            {
                // An async placeholder is not in the channel's list yet.
                Finish();
            }
            else if (force)
            {
                IsStopped = true;
                Source.Stop();
            }
            else
            {
                Source.loop = false;
            }
        }

        /// <summary>
        /// 销毁音频
        /// </summary>
        public void DisposeAudio()
        {
            if (!IsEmpty && !IsDisposed)
                _channel.DisposeAudio(this);
        }

        /// <summary>
        /// Called by the channel when it has let go of the source.
        /// </summary>
        public void __DisposeData()
        {
            if (IsEmpty)
                return;
            Source = null;
            IsDisposed = true;
        }

        /// <summary>
        /// The audio ended: dispose first (so a Complete handler can play in the channel), then
        /// raise Complete.
        /// </summary>
        internal void Finish()
        {
            DisposeAudio();
            if (_callComplete)
                Complete.Invoke();
        }

        // Reached by reflection from AudioChannel when a placeholder gets its source.
        private void Load(AudioSource source)
        {
            Source = source;
            _volume = _channel.Volume;
            _mute = _channel.Mute;
            IsPaused = _channel.IsPaused;
        }
    }
}
