/*
 * StartDownload hands each file to Download on one background thread and tries the base URLs in
 * turn until one succeeds. Download gets the size from a HEAD request, then fills a
 * SectionedFileStream with ranged GETs and merges it. Request builds every HTTP request. The first
 * file that no base URL serves ends the loop, and onComplete then gets false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Talmenix.Uno.Downloading;

namespace Talmenix.Uno.AssetBundleManager
{
    /// <summary>
    /// Downloads files, one after another, from the first base URL that serves each
    /// (base + Common.CommonUrl + name) to Common.PATH/name. The bytes go through a
    /// SectionedFileStream in ranged requests, so an interrupted download goes on from the pieces
    /// already saved. Runs on a worker thread; progress (0..1 after each file) and the outcome
    /// arrive on the main thread.
    /// </summary>
    public class PackageDownloader
    {
        public void StartDownload(List<string> baseUrls, List<string> fileNames, Action<float> onProgress, Action<bool> onComplete)
        {
            // These static values are read before the thread starts, so a later CalCommonURL call
            // does not change this run's URLs.
            string root = Common.PATH, mid = Common.CommonUrl;
            new Thread(() =>
            {
                bool ok = true;
                for (int i = 0; i < fileNames.Count && ok; i++)
                {
                    ok = baseUrls.Any(baseUrl => Download(baseUrl + Common.EscapeURL(mid + fileNames[i]), PathUtil.Build(root, fileNames[i])));
                    // With 4 files, progress after the second is 2/4 = 0.5.
                    float progress = (i + 1f) / fileNames.Count;
                    if (ok && onProgress != null) ThreadHelper.QueueOnMainThread(() => onProgress(progress));
                }
                if (onComplete != null) ThreadHelper.QueueOnMainThread(() => onComplete(ok));
            }) { IsBackground = true }.Start();
        }

        private static bool Download(string url, string file)
        {
            try
            {
                long length;
                using (var head = Request(url, "HEAD", -1, -1)) length = head.ContentLength;
                // ContentLength is -1 when the server sends no length; this turns that into a
                // failure for this URL.
                if (length < 0) throw new IOException("no Content-Length");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                using (var stream = new SectionedFileStream(file, length))
                {
                    for (long pos = 0; pos < length;)
                    {
                        var range = stream.GenerateRequestRange(pos);
                        // A range whose start is past its end gets no request, and the scan still
                        // moves past its end.
                        if (range.Item1 <= range.Item2)
                        {
                            using (var response = Request(url, "GET", range.Item1, range.Item2))
                            {
                                // The response bytes land at their own offset in the file.
                                stream.Position = range.Item1;
                                response.GetResponseStream().CopyTo(stream);
                            }
                        }
                        pos = range.Item2 + 1;
                    }
                    stream.MergeToDisk(true);
                }
                return true;
            }
            catch (Exception e)
            {
                // Any failure, the HEAD request included, returns false, so StartDownload tries
                // the next base URL.
                ULog.Error("PackageDownloader: ", url, " ", e.Message);
                return false;
            }
        }

        private static HttpWebResponse Request(string url, string method, long from, long to)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            // A negative start sends no Range header, as for HEAD; otherwise it asks for bytes
            // from through to, inclusive.
            if (from >= 0) request.AddRange(from, to);
            return (HttpWebResponse)request.GetResponse();
        }
    }
}
