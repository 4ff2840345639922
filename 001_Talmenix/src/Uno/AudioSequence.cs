using System.Collections.Generic;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// 音频序列: plays the options one after another in a channel; an entry the channel rejects
    /// is skipped. Destroying it disposes the audio it is playing.
    /// </summary>
    public class AudioSequence : MonoBehaviour
    {
        private AudioChannel _channel;
        private IList<AudioPlayOptions> _list;
        private int _next;
        private AudioData _current;

        /// <summary>
        /// 播完后销毁自己
        /// </summary>
        public bool AutoDispose { get; set; }

        public void SetData(AudioChannel channel, IList<AudioPlayOptions> optionsList)
        {
            _channel = channel;
            _list = optionsList;
            _next = 0;
            Next();
        }

        private void Update()
        {
            // Waits while the current audio loads or plays; it is disposed when it ends.
            if (_current == null || _current.IsDisposed)
                Next();
        }

        private void Next()
        {
            _current = null;
            while (_current == null && _list != null && _next < _list.Count)
            {
                AudioData data = _channel.Play(_list[_next++]);
                if (!data.IsEmpty)
                    _current = data;
            }
            if (_current == null && AutoDispose)
                Destroy(gameObject);
        }

        private void OnDestroy()
        {
            if (_current != null)
                _current.DisposeAudio();
        }
    }
}
