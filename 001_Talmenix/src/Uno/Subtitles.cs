using System.Collections.Generic;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// 音频字幕: the lines of the text asset Resources/AudioSubtitles ("key=text", keys in lower
    /// case, as AudioChannel passes them). Showing one sets Text (null when the key has none) and
    /// logs it.
    /// </summary>
    public class Subtitles
    {
        private static Subtitles _instance;
        private Dictionary<string, string> _texts;

        public static Subtitles Instance
        {
            get { return _instance ?? (_instance = new Subtitles()); }
        }

        public string Text { get; private set; }

        public void ShowAudioSubtitles(string key)
        {
            if (_texts == null)
            {
                _texts = new Dictionary<string, string>();
                TextAsset asset = Resources.Load<TextAsset>("AudioSubtitles");
                if (asset != null)
                {
                    foreach (string line in asset.text.Split('\n'))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0)
                            _texts[line.Substring(0, eq).Trim().ToLower()] = line.Substring(eq + 1).Trim();
                    }
                }
            }

            string text;
            Text = _texts.TryGetValue(key, out text) ? text : null;
            if (Text != null)
                Debug.Log("[Subtitles] " + Text);
        }
    }
}
