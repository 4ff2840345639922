/*
 * Serves a temporary folder over local HTTP and checks ResLoader's blocking and frame-driven
 * downloads, including the failure callback for a missing file.
 */
using System.IO;
using GameServer;
using Talmenix.Uno;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

#pragma warning disable 618 // ResLoader is marked obsolete by its makers
// Job 20: WWW downloads from a local server.
public class ResLoaderTests : UnoTest
{
    [Fact]
    public void DownloadsGiveTextAndBytesOrFail()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        // File.WriteAllText writes UTF-8, so text must decode the file and bytes must equal its
        // raw contents.
        File.WriteAllText(Path.Combine(dir, "a.txt"), "你好");
        // Server.Start returns the port it listens on.
        string url = "http://127.0.0.1:" + Server.Start(dir) + "/";
        try
        {
            var sync = ResLoader.DownloadSync(url + "a.txt");
            Assert.Equal("你好", sync.text);
            Assert.Equal(File.ReadAllBytes(Path.Combine(dir, "a.txt")), sync.bytes);

            var host = new GameObject("host").AddComponent<Host>();
            string got = null;
            bool failed = false;
            ResLoader.Download(host, url + "a.txt", w => got = w.text);
            // The last callback is the one run on failure. The missing file must reach it and
            // never reach the success callback.
            ResLoader.Download(host, url + "none.txt", w => got = "wrong", null, null, () => failed = true);
            // Runs frames until both downloads are done, giving up after 5 seconds.
            Assert.True(Player.RunUntil(() => got != null && failed, 5));
            Assert.Equal("你好", got);
        }
        finally { Server.Stop(); Directory.Delete(dir, true); }
    }

    /// <summary>
    /// This is only a component to hand to Download.
    /// </summary>
    class Host : MonoBehaviour { }
}
