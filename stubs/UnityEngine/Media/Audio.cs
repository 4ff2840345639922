// Stand-in for UnityEngine.AudioClip, AudioSource and AudioType: a clip holds real samples (a RIFF wave file is read
// into it); a source plays silently, its isPlaying/time follow game time each frame and it stops at the clip's end
// unless it loops.
using System;
using System.Text;

namespace UnityEngine
{
    public enum AudioType { MPEG = 13, OGGVORBIS = 14, WAV = 20 }

    public sealed class AudioClip : Object
    {
        float[] sampleData = new float[0];

        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, sampleData = new float[lengthSamples * channels] };

        public bool GetData(float[] data, int offsetSamples)
        {
            if (sampleData.Length == 0) return false;
            for (int i = 0; i < data.Length; i++) data[i] = sampleData[(offsetSamples * channels + i) % sampleData.Length];
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (sampleData.Length == 0) return false;
            for (int i = 0; i < data.Length; i++) sampleData[(offsetSamples * channels + i) % sampleData.Length] = data[i];
            return true;
        }

        // A clip from file bytes: a RIFF wave file gives its channels, frequency and samples; another format
        // (MPEG, Ogg) is not decoded and gives an empty clip.
        internal static AudioClip FromBytes(string name, byte[] b)
        {
            var clip = new AudioClip { name = name };
            if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return clip;
            int format = 1, bits = 16;
            for (int at = 12; at + 8 <= b.Length;)
            {
                string id = Encoding.ASCII.GetString(b, at, 4);
                int size = BitConverter.ToInt32(b, at + 4), body = at + 8;
                if (size < 0 || size > b.Length - body) size = b.Length - body;
                if (id == "fmt ")
                {
                    format = BitConverter.ToInt16(b, body);
                    clip.channels = BitConverter.ToInt16(b, body + 2);
                    clip.frequency = BitConverter.ToInt32(b, body + 4);
                    bits = BitConverter.ToInt16(b, body + 14);
                    if (format == -2 && size >= 26) format = BitConverter.ToInt16(b, body + 24);
                }
                else if (id == "data")
                {
                    int width = bits / 8, count = size / width;
                    clip.sampleData = new float[count];
                    for (int i = 0; i < count; i++)
                    {
                        int p = body + i * width;
                        clip.sampleData[i] = bits switch
                        {
                            8 => (b[p] - 128) / 128f,
                            16 => BitConverter.ToInt16(b, p) / 32768f,
                            24 => (b[p] | b[p + 1] << 8 | (sbyte)b[p + 2] << 16) / 8388608f,
                            _ => format == 3 ? BitConverter.ToSingle(b, p) : BitConverter.ToInt32(b, p) / 2147483648f,
                        };
                    }
                    clip.samples = count / clip.channels;
                }
                at = body + size + (size & 1);
            }
            return clip;
        }
    }

    // A MonoBehaviour here (a Behaviour in Unity) so that the stand-in player's Update reaches it.
    public sealed class AudioSource : MonoBehaviour
    {
        bool playing, paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float spatialBlend { get; set; }
        public float time { get; set; }
        public bool isPlaying => playing && !paused;

        public void Play()
        {
            if (clip == null) return;
            if (paused) { paused = false; return; }
            if (playing) time = 0f;
            playing = true;
        }

        public void Stop() { playing = paused = false; time = 0f; }
        public void Pause() { if (playing) paused = true; }
        public void UnPause() => paused = false;

        void OnDisable() => Stop();

        // Silent playback: the position moves on with the frame's time, as sound does (not scaled by Time.timeScale).
        void Update()
        {
            if (!isPlaying) return;
            float step = Time.unscaledDeltaTime;
            if (clip == null) { Stop(); return; }
            time += step;
            if (time < clip.length) return;
            if (loop && clip.length > 0f) time %= clip.length;
            else Stop();
        }
    }
}
