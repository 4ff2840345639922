/*
 * Converts between RIFF/WAVE bytes and Unity AudioClips. ToAudioClip checks the header and walks
 * the chunks to pick up the fmt fields and the data chunk. It then turns each sample into a float
 * in -1..1 and hands the interleaved samples to AudioClip.Create. FromAudioClip writes a fixed
 * 44-byte header followed by the samples as 16 bit integers. A bad header, a missing data chunk or
 * an unsupported sample size raises FormatException.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// PCM WAV bytes to and from AudioClips: 8, 16, 24 and 32 bit (32 bit integer or float) are
    /// read; 16 bit is written.
    /// </summary>
    public static class WavUtility
    {
        /// <summary>
        /// Null when there is no such file.
        /// </summary>
        public static AudioClip ToAudioClip(string filePath)
        {
            if (!File.Exists(filePath)) return null;
            return ToAudioClip(File.ReadAllBytes(filePath), Path.GetFileNameWithoutExtension(filePath));
        }

        public static AudioClip ToAudioClip(byte[] wav, string name = "wav")
        {
            if (wav.Length < 12 || Encoding.ASCII.GetString(wav, 0, 4) != "RIFF" || Encoding.ASCII.GetString(wav, 8, 4) != "WAVE")
                throw new FormatException("not a WAV file");
            // These defaults apply when no fmt chunk comes before data: 16 bit integer mono at
            // 44100 Hz.
            int format = 1, channels = 1, rate = 44100, bits = 16, dataStart = -1, dataLength = 0;
            // The pos + 8 bound ensures that each chunk's 4-byte id and 4-byte size can be read.
            for (int pos = 12; pos + 8 <= wav.Length; )
            {
                string id = Encoding.ASCII.GetString(wav, pos, 4);
                int size = BitConverter.ToInt32(wav, pos + 4);
                if (id == "fmt ")
                {
                    format = BitConverter.ToInt16(wav, pos + 8);
                    channels = BitConverter.ToInt16(wav, pos + 10);
                    rate = BitConverter.ToInt32(wav, pos + 12);
                    // Offsets from the chunk start are +8 for the format tag, +10 for the channel
                    // count, +12 for the sample rate and +22 for bits per sample; the byte rate
                    // and block align in between are skipped.
                    bits = BitConverter.ToInt16(wav, pos + 22);
                }
                else if (id == "data")
                {
                    dataStart = pos + 8;
                    // A declared size larger than the bytes that remain is cut to what is present,
                    // so a truncated file still loads its partial data.
                    dataLength = Math.Min(size, wav.Length - dataStart);
                    break;
                }
                // Chunks are padded to an even length, so an odd size skips one extra byte; e.g. a
                // chunk of size 5 moves pos forward by 14.
                pos += 8 + size + (size & 1);
            }
            if (dataStart < 0) throw new FormatException("WAV file without data");

            int bytes = bits / 8;
            // Integer division drops a trailing partial sample; e.g. 1001 data bytes at 16 bit
            // give 500 samples.
            var samples = new float[dataLength / bytes];
            for (int i = 0; i < samples.Length; i++)
            {
                int p = dataStart + i * bytes;
                switch (bits)
                {
                    // 8 bit samples are unsigned with 128 as silence, while the 16, 24 and 32 bit
                    // cases are signed and divided by 2^(bits-1).
                    case 8: samples[i] = (wav[p] - 128) / 128f; break;
                    case 16: samples[i] = BitConverter.ToInt16(wav, p) / 32768f; break;
                    // The three bytes are joined little-endian, and the sbyte cast sign-extends
                    // the top one; e.g. the bytes 00 00 80 give -8388608, which maps to -1.
                    case 24: samples[i] = (wav[p] | wav[p + 1] << 8 | (sbyte)wav[p + 2] << 16) / 8388608f; break;
                    // Format tag 3 marks IEEE float samples, which are read as they are; any other
                    // tag is read as integer PCM.
                    case 32: samples[i] = format == 3 ? BitConverter.ToSingle(wav, p) : BitConverter.ToInt32(wav, p) / 2147483648f; break;
                    default: throw new FormatException("unsupported WAV sample size: " + bits);
                }
            }
            // samples holds interleaved frames, so the clip length per channel is the total
            // divided by channels; e.g. 1000 stereo samples make a 500-frame clip.
            var clip = AudioClip.Create(name, samples.Length / channels, channels, rate, false);
            clip.SetData(samples, 0);
            return clip;
        }

        /// <summary>
        /// The clip as a 16 bit PCM WAV file.
        /// </summary>
        public static byte[] FromAudioClip(AudioClip clip)
        {
            var samples = new float[clip.samples * clip.channels];
            clip.GetData(samples, 0);
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                // The RIFF size is the file length minus 8, which is the 36 header bytes that
                // follow plus 2 bytes per sample.
                writer.Write(36 + samples.Length * 2);
                writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)clip.channels);
                writer.Write(clip.frequency);
                // The byte rate is frequency × channels × 2 bytes; e.g. a 44100 Hz stereo clip
                // gives 176400.
                writer.Write(clip.frequency * clip.channels * 2);
                writer.Write((short)(clip.channels * 2));
                writer.Write((short)16);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(samples.Length * 2);
                // Clamping first keeps out-of-range floats from wrapping around; scaling by 32767
                // maps 1 to 32767 and -1 to -32767.
                foreach (var s in samples) writer.Write((short)(Math.Clamp(s, -1f, 1f) * 32767));
                writer.Flush();
                // The stream is flushed first, so ToArray returns every written byte before the
                // using blocks close the streams.
                return stream.ToArray();
            }
        }
    }
}
