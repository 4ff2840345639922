// Stand-in for UnityEngine.Networking.DownloadHandler and its kinds (Buffer, Script, File, Texture, AudioClip,
// AssetBundle): they receive the bytes of a UnityWebRequest on the main thread and turn them into their content.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        long expected = -1, received;

        public byte[] data => GetData();
        public string text => GetText();

        protected virtual byte[] GetData() => null;
        protected virtual string GetText()
        {
            var bytes = GetData();
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }
        [Obsolete("Use ReceiveContentLengthHeader")]
        protected virtual void ReceiveContentLength(int contentLength) { }
        protected virtual bool ReceiveData(byte[] data, int dataLength) => true;
        protected virtual void CompleteContent() { }
        protected virtual float GetProgress() => expected > 0 ? (float)received / expected : 0f;
        public void Dispose() => Release();

        internal float Progress() => GetProgress();
#pragma warning disable 618
        internal void Length(long length) { expected = length; ReceiveContentLength((int)length); }
#pragma warning restore 618
        internal virtual bool Receive(byte[] chunk) => Deliver(chunk, chunk.Length);
        internal bool Deliver(byte[] bytes, int length) { received += length; return ReceiveData(bytes, length); }
        internal void Complete() => CompleteContent();
        internal virtual void Aborted() { }
        internal virtual void Release() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
        readonly MemoryStream bytes = new MemoryStream();
        protected override bool ReceiveData(byte[] data, int dataLength) { bytes.Write(data, 0, dataLength); return true; }
        protected override byte[] GetData() => bytes.ToArray();
    }

    public class DownloadHandlerScript : DownloadHandler
    {
        readonly byte[] buffer;
        public DownloadHandlerScript(byte[] preallocatedBuffer) { buffer = preallocatedBuffer; }

        // The data comes in pieces no larger than the preallocated buffer, in that buffer.
        internal override bool Receive(byte[] chunk)
        {
            for (int at = 0; at < chunk.Length;)
            {
                int n = Math.Min(buffer.Length, chunk.Length - at);
                Buffer.BlockCopy(chunk, at, buffer, 0, n);
                if (!Deliver(buffer, n)) return false;
                at += n;
            }
            return true;
        }
    }

    public sealed class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;
        FileStream file;
        public bool removeFileOnAbort { get; set; }

        public DownloadHandlerFile(string path)
        {
            this.path = path;
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            file = new FileStream(path, FileMode.Create, FileAccess.Write);
        }
        protected override bool ReceiveData(byte[] data, int dataLength) { file.Write(data, 0, dataLength); return true; }
        protected override void CompleteContent() => Release();
        internal override void Aborted()
        {
            Release();
            if (removeFileOnAbort) File.Delete(path);
        }
        internal override void Release() { file?.Dispose(); file = null; }
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        readonly MemoryStream bytes = new MemoryStream();
        Texture2D made;
        protected override bool ReceiveData(byte[] data, int dataLength) { bytes.Write(data, 0, dataLength); return true; }
        protected override byte[] GetData() => bytes.ToArray();
        public Texture2D texture
        {
            get
            {
                if (made == null) { made = new Texture2D(2, 2); made.LoadImage(bytes.ToArray()); }
                return made;
            }
        }
    }

    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        readonly MemoryStream bytes = new MemoryStream();
        readonly string url;
        AudioClip made;
        /// <summary>
        /// The audio type is ignored here. The clip is built from the bytes by AudioClip.FromBytes
        /// and named after the URL's file name, whereas Unity uses the given type to decode the
        /// audio.
        /// </summary>
        public DownloadHandlerAudioClip(string url, AudioType audioType) { this.url = url; }
        protected override bool ReceiveData(byte[] data, int dataLength) { bytes.Write(data, 0, dataLength); return true; }
        protected override byte[] GetData() => bytes.ToArray();
        public AudioClip audioClip => made ??= AudioClip.FromBytes(Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath), bytes.ToArray());
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        readonly MemoryStream bytes = new MemoryStream();
        AssetBundle made;
        /// <summary>
        /// Both arguments are ignored, so no CRC is checked. Unity fails the download when a
        /// non-zero CRC does not match the bundle.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc) { }
        protected override bool ReceiveData(byte[] data, int dataLength) { bytes.Write(data, 0, dataLength); return true; }
        protected override void CompleteContent() => made = AssetBundle.LoadFromMemory(bytes.ToArray());
        public AssetBundle assetBundle => made;
    }
}
