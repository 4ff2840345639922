using System;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// 音频加载器. A sync loader answers Load(key); an async one calls back, with null on failure.
    /// </summary>
    public interface IAudioLoader
    {
        bool IsAsyncLoader { get; }
        AudioClip Load(string key);
        void Load(string key, Action<AudioClip> onLoaded);
    }

    /// <summary>
    /// 可卸载资源的加载器
    /// </summary>
    public interface IAudioUnload
    {
        void Unload(string key);
        void Unload(params string[] keys);
        void UnloadAll();
    }

    /// <summary>
    /// The loader of AudioMaster.Create(id, null, mode): Resources first (a path relative to
    /// Resources, or one under Assets/Resources/), then the asset bundles once they are ready.
    /// </summary>
    public class DefaultAudioLoader : IAudioLoader
    {
        public bool IsAsyncLoader { get { return false; } }

        public AudioClip Load(string key)
        {
            AudioClip clip = AssetBundleManager.ResourcesManager.LoadResources<AudioClip>(key);
            var abm = MonoSingleton<AssetBundleManager.AssetBundleManager>.Ins;
            if (clip == null && abm != null && abm.IsReady)
                clip = abm.LoadAsset<AudioClip>(key, false, false);
            return clip;
        }

        public void Load(string key, Action<AudioClip> onLoaded)
        {
            onLoaded(Load(key));
        }
    }

    /// <summary>
    /// 预热数据: a clip loaded ahead, played through AudioChannel.Play(preWarmData, ...).
    /// </summary>
    public class AudioPreWarmData
    {
        public AudioPreWarmData(string key, AudioClip clip)
        {
            Key = key;
            Clip = clip;
        }

        public string Key { get; private set; }
        public AudioClip Clip { get; private set; }
        public bool IsEmpty { get { return Clip == null; } }

        /// <summary>
        /// The AudioData with its source made ahead.
        /// </summary>
        public AudioData CreateAudioData(AudioChannel channel, int priority = default)
        {
            return new AudioData(Key, channel, AudioMaster.GetAudioSource(null), priority);
        }
    }
}
