using System.Collections.Generic;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// 多音轨: starts every track at once in one channel (in a Multiple mode, so the tracks play
    /// together). It destroys itself when all tracks have ended; destroying it disposes them.
    /// </summary>
    public class MultiTrackAudio : MonoBehaviour
    {
        private readonly List<AudioData> _tracks = new List<AudioData>();

        public void SetData(AudioChannel channel, IList<AudioPlayOptions> optionsList, MultiTrackAudioOptions options)
        {
            foreach (AudioPlayOptions o in optionsList)
            {
                if (o.PlayMode != AudioPlayMode.Multiple && o.PlayMode != AudioPlayMode.MultipleIgnoreSameKey)
                    o.PlayMode = AudioPlayMode.Multiple;
                AudioData data = channel.Play(o);
                if (!data.IsEmpty)
                    _tracks.Add(data);
            }
        }

        private void Update()
        {
            if (_tracks.TrueForAll(t => t.IsDisposed))
                Destroy(gameObject);
        }

        private void OnDestroy()
        {
            foreach (AudioData data in _tracks)
                data.DisposeAudio();
        }
    }

    /// <summary>
    /// 多音轨设置 (no setting is read yet; null is allowed).
    /// </summary>
    public class MultiTrackAudioOptions
    {
    }
}
