using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Talmenix.Uno;
using Talmenix.Uno.AssetBundleManager;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Shared by the bundle and audio tests: the start-up step that makes the AssetBundleManager, and waits on real time.
static class BundleSetup
{
    public static string Root => Path.GetFullPath(Path.Combine(Application.streamingAssetsPath, "../.."));

    // What the app's async initializer does at start-up: the manager reads the shipped manifest and packages.
    public static AssetBundleManager StartManager()
    {
        var init = new AssetBundleManagerInitializer();
        init.Initialize();
        Assert.True(Player.RunUntil(() => init.Done, 1f));
        return MonoSingleton<AssetBundleManager>.Ins;
    }

    // Steps frames until the condition holds, for work done on other threads (HTTP, downloads).
    public static bool Await(Func<bool> condition, int ms = 5000)
    {
        var clock = Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.ElapsedMilliseconds > ms) return false;
            Player.Step();
            Thread.Sleep(2);
        }
        return true;
    }
}

// The game server stand-in on a free port with the game's fixed host names sent to it; both undone on Dispose.
sealed class ServerScope : IDisposable
{
    readonly string hosts = Environment.GetEnvironmentVariable(Http.HostsVariable);

    public ServerScope(string folder = null)
    {
        int port = GameServer.Server.Start(folder ?? Path.Combine(BundleSetup.Root, "stubs/GameServer/www"));
        Environment.SetEnvironmentVariable(Http.HostsVariable, "*.example=127.0.0.1:" + port);
    }

    public void Dispose()
    {
        GameServer.Server.Stop();
        Environment.SetEnvironmentVariable(Http.HostsVariable, hosts);
    }
}
