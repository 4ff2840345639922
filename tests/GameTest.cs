using System;
using System.Collections.Generic;
using System.Reflection;
using Talmenix;
using UnityEngine;
using UnityEngine.StandIn;
using UtilityTools;
using UtilityTools.Project.Base;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a clean stand-in player (the engine's state is static, so tests run one at a time) and keeps
// the console lines it logs.
public abstract class GameTest : IDisposable
{
    protected readonly List<(LogType type, string text)> Logs = new List<(LogType, string)>();

    protected GameTest()
    {
        Player.Reset();
        Application.logMessageReceived += Collect;
    }

    void Collect(string text, string stack, LogType type) { lock (Logs) Logs.Add((type, text)); }

    public virtual void Dispose() => Application.logMessageReceived -= Collect;

    protected void NoExceptionLogged() => Assert.DoesNotContain(Logs, l => l.type == LogType.Exception);

    // Unity's part at start-up: the game's [RuntimeInitializeOnLoadMethod]s and the first build scene.
    protected static void Boot() =>
        Player.Boot(Assembly.Load("bb-uno"), Assembly.Load("bb-uno-internal"), Assembly.Load("DataConvert"), Assembly.Load("Assembly-CSharp"));

    // What DataSaveManager's static constructor does when the app starts: the autosaver, and the save file (in this
    // test's data folder) loaded into the models.
    protected static void FreshSave()
    {
        MonoSingleton<AutoSaveData>.Ins.gameObject.DontDestroyOnLoad();
        typeof(DataSaveManager).Reflection().SetFieldValue("_fileName", null);
        DataSaveManager.FileName = DataDesc.DataFileName;
        DataSaveManager.UpdateDataEvent.Invoke();
    }
}
