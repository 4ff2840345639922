/*
 * Runs HttpWebRequest.UploadFile against a local HttpListener and checks the multipart body it
 * sends byte for byte. It then checks that a file locked by another handle makes UploadFile throw
 * IOException.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Talmenix;
using Xunit;

// Job 2: multipart upload to a local server.
public class MultipartUploadTests : UnoTest
{
    [Fact]
    public void UploadFilePostsTheFormAndTheFilesThatExist()
    {
        // Binding to port 0 lets the system pick a free port, and the probe is stopped so
        // HttpListener can take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bin");
        // The bytes include CR LF, two dashes and 255, so the file part must pass through
        // unaltered even where it looks like a line break or the start of a boundary.
        var content = new byte[] { 0, 1, 13, 10, 45, 45, 255 };
        File.WriteAllBytes(file, content);
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        try
        {
            var req = (HttpWebRequest)WebRequest.Create($"http://127.0.0.1:{port}/upload");
            // The second file does not exist, and the expected body below has no part for it, so
            // missing files are skipped without an error.
            req.UploadFile(new Dictionary<string, string> { { "user", "7" } }, new[] {
                new UploadFileData { fieldName = "file", filePath = file },
                new UploadFileData { fieldName = "gone", filePath = file + ".missing" } });
            // GetResponse blocks until the listener answers, so it runs on another task while this
            // thread accepts the request.
            var response = Task.Run(() => req.GetResponse());
            var ctx = listener.GetContextAsync();
            Assert.True(ctx.Wait(5000));
            var body = new MemoryStream();
            ctx.Result.Request.InputStream.CopyTo(body);
            string type = ctx.Result.Request.ContentType, method = ctx.Result.Request.HttpMethod;
            // Closing the server's response is what lets the pending GetResponse finish.
            ctx.Result.Response.Close();
            Assert.True(response.Wait(5000));
            response.Result.Close();

            Assert.Equal("POST", method);
            Assert.StartsWith("multipart/form-data; boundary=", type);
            // Latin1 maps each byte to one char, so the 255 byte survives the conversion.
            // Substring(30) removes "multipart/form-data; boundary=", which is exactly 30
            // characters, and leaves the boundary.
            var parts = Encoding.Latin1.GetString(body.ToArray()).Split("--" + type.Substring(30));
            // There are four pieces: the CR LF before the first boundary, the form field, the file
            // part, and the "--" after the closing boundary.
            Assert.Equal(new[] {
                "\r\n",
                "\r\nContent-Disposition: form-data; name=\"user\"\r\n\r\n7\r\n",
                "\r\nContent-Disposition: form-data; name=\"file\"; filename=\"" + Path.GetFileName(file)
                    + "\"\r\nContent-Type: application/octet-stream\r\n\r\n" + Encoding.Latin1.GetString(content) + "\r\n",
                "--" }, parts);
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void AFileThatCannotBeReadFailsTheUpload()
    {
        var file = Path.GetTempFileName();
        try
        {
            // FileShare.None makes any other attempt to open the file fail while this handle is
            // open.
            using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) // held locked by another writer
            {
                var req = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:9/upload");
                // The form dictionary is null here, and the IOException from reading the locked
                // file must come out of UploadFile itself.
                Assert.Throws<IOException>(() => req.UploadFile(null, new[] { new UploadFileData { fieldName = "file", filePath = file } }));
            }
        }
        finally { File.Delete(file); }
    }
}
