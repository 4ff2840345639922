using System;
using System.Collections.Generic;
using System.IO;
using Talmenix;
using UnityEngine;
using UtilityTools;
using UtilityTools.Project.Base;
using Xunit;

// Base of the 009 framework tests: the test's log kept, the debug switches put back, and the game's static state that
// a new app process would start without (the save's file and the domain) made fresh for the test's data folder.
public abstract class FrameworkTest : GameTest, IDisposable
{
    protected readonly List<(LogType type, string text)> Logs = new List<(LogType, string)>();
    readonly bool wasDebug = DebugBuild.isDebugBuild, wasVirtual = GlobalConfigManager.VirtualDebug;

    protected FrameworkTest() { Application.logMessageReceived += Collect; }

    void Collect(string text, string stack, LogType type) { lock (Logs) Logs.Add((type, text)); }

    public virtual void Dispose()
    {
        Application.logMessageReceived -= Collect;
        DebugBuild.isDebugBuild = wasDebug;
        GlobalConfigManager.VirtualDebug = wasVirtual;
    }

    protected void NoExceptionLogged() => Assert.DoesNotContain(Logs, l => l.type == LogType.Exception);

    // What DataSaveManager's static constructor does when the app starts: the autosaver, and the save file (in this
    // test's data folder) loaded into the models.
    protected static void FreshSave()
    {
        MonoSingleton<AutoSaveData>.Ins.gameObject.DontDestroyOnLoad();
        typeof(DataSaveManager).Reflection().SetFieldValue("_fileName", null);
        DataSaveManager.FileName = DataDesc.DataFileName;
        DataSaveManager.UpdateDataEvent.Invoke();
    }

    protected static string SaveFile => Path.Combine(Application.persistentDataPath, DataDesc.DataFileName);

    // No domain fetched yet this run, and no domain file kept from an earlier day.
    protected static void FreshDomain()
    {
        typeof(Domain).Reflection().SetFieldValue("_domain", null);
        Domain.StandbyDomain.Clear();
        File.Delete(Domain.DomainPath);
    }
}
