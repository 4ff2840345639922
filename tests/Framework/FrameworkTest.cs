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
public abstract class FrameworkTest : GameTest
{
    readonly bool wasDebug = DebugBuild.isDebugBuild, wasVirtual = GlobalConfigManager.VirtualDebug;

    public override void Dispose()
    {
        base.Dispose();
        DebugBuild.isDebugBuild = wasDebug;
        GlobalConfigManager.VirtualDebug = wasVirtual;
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
