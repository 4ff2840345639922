using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// 播放参数
    /// </summary>
    public class AudioPlayOptions
    {
        public string Key { get; set; }
        public bool Loop { get; set; }
        public AudioPlayMode PlayMode { get; set; }
        /// <summary>lower number wins in Priority mode</summary>
        public int Priority { get; set; }
        /// <summary>Multiple mode: most copies of one key at once; 0 or less is no limit</summary>
        public int MaxNumAllowed { get; set; }
        public AudioMaxNumPlayStrategy MaxNumPlayStrategy { get; set; }
        public AudioSpatialSettings SpatialSettings { get; set; } = new AudioSpatialSettings();
        public AudioFadeOptions FadeOptions { get; set; }
        /// <summary>seconds before the audio starts</summary>
        public float Delay { get; set; }
    }

    /// <summary>
    /// 3D声音设置; applied only when SpatialBlend is above 0.
    /// </summary>
    public class AudioSpatialSettings
    {
        public float SpatialBlend { get; set; }

        public void ApplyTo(AudioSource source)
        {
            source.spatialBlend = SpatialBlend;
        }
    }

    /// <summary>
    /// What Multiple mode does when MaxNumAllowed copies of a key are already playing.
    /// </summary>
    public enum AudioMaxNumPlayStrategy
    {
        PreventNewest,
        ReplaceOldest,
    }
}
