using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Base of the 011 tests: DebugBuild lines on (the misses and results are logged through it) and the test's log kept.
public abstract class UtilityTest : GameTest
{
    readonly bool wasDebug = DebugBuild.isDebugBuild;

    protected UtilityTest() { DebugBuild.isDebugBuild = true; }

    public override void Dispose()
    {
        base.Dispose();
        DebugBuild.isDebugBuild = wasDebug;
    }

    protected bool Logged(LogType type, string part) => Logs.Exists(l => l.type == type && l.text.Contains(part));

    protected static void Near(Vector3 expected, Vector3 actual, float eps = 1e-3f) =>
        Assert.True(Vector3.Distance(expected, actual) < eps, "expected " + expected + " but was " + actual);
}
