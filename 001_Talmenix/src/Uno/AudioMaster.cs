using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// 音频总管: the channels by ID, the sources they play on, and the relationships between keys.
    /// </summary>
    public static class AudioMaster
    {
        private static readonly Dictionary<string, AudioChannel> _channels = new Dictionary<string, AudioChannel>();

        /// <summary>
        /// 音频关系: when an audio with a relationship's Key starts, its handler gets the related
        /// audio that is playing.
        /// </summary>
        public static readonly List<AudioRelationship> Relationships = new List<AudioRelationship>();

        /// <summary>
        /// 创建通道; an ID already made returns that channel. A null loader loads from Resources,
        /// then from asset bundles.
        /// </summary>
        public static AudioChannel Create(string id, IAudioLoader loader, AudioPlayMode defaultMode)
        {
            AudioChannel channel;
            if (!_channels.TryGetValue(id, out channel))
            {
                channel = new AudioChannel(id, loader ?? new DefaultAudioLoader(), null);
                channel.DefaultPlayMode = defaultMode;
                _channels[id] = channel;
            }
            return channel;
        }

        public static AudioChannel Get(string id)
        {
            AudioChannel channel;
            return id != null && _channels.TryGetValue(id, out channel) ? channel : null;
        }

        /// <summary>
        /// 从所有通道中查找音频
        /// </summary>
        public static AudioData GetAudioData(string key)
        {
            foreach (var channel in _channels.Values)
            {
                AudioData data = channel.GetAudio(key);
                if (data != null)
                    return data;
            }
            return null;
        }

        /// <summary>
        /// A source with its AudioMonitor, from the pool or new; it outlives scene changes like
        /// the channels.
        /// </summary>
        public static AudioSource GetAudioSource(GameObjectPool pool)
        {
            GameObject go = pool != null ? pool.Get() : new GameObject("AudioSource");
            Object.DontDestroyOnLoad(go);
            AudioSource source = go.GetComponent<AudioSource>();
            if (source == null)
                source = go.AddComponent<AudioSource>();
            if (go.GetComponent<AudioMonitor>() == null)
                go.AddComponent<AudioMonitor>();
            return source;
        }

        public static AudioRelationship[] GetRelationships(AudioChannel channel, string key)
        {
            return Relationships.Where(r => r.Key == key && (r.Channel == null || r.Channel == channel.ID)).ToArray();
        }
    }

    /// <summary>
    /// 音频关系. RelatedKeys are looked up in this channel, in TargetChannels, or (CrossChannel)
    /// in every channel.
    /// </summary>
    public class AudioRelationship
    {
        /// <summary>the channel ID it applies to; null for every channel</summary>
        public string Channel { get; set; }
        public string Key { get; set; }
        public string[] RelatedKeys { get; set; }
        public bool CrossChannel { get; set; }
        public string[] TargetChannels { get; set; }
        public IAudioRelationshipHandler Handler { get; set; }
    }

    public interface IAudioRelationshipHandler
    {
        void Handle(AudioRelationship relationship, AudioData audio, List<AudioData> relatedAudios);
    }
}
