/*
 * Writes a string's encoded bytes to a stream with no length prefix or terminator, using a shared
 * UTF-8 encoding without byte order mark unless another encoding is given.
 */
using System.IO;
using System.Text;
// ReSharper disable once CheckNamespace
namespace Talmenix {
    public static class StreamExtensions {
        private static readonly UTF8Encoding UTF8;

        static StreamExtensions() {
            UTF8 = new UTF8Encoding(false);
        }

        public static void WriteString(this Stream stream, string str) {
            stream.WriteString(str, UTF8);
        }

        public static void WriteString(this Stream stream, string str, Encoding encoding) {
            byte[] bytes = encoding.GetBytes(str);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
