using System;
using System.Collections.Generic;
using System.Linq;
using Talmenix;
using Talmenix.Uno;
using UnityEngine;

// Base of the Talmenix.Uno framework tests: the console lines of the test, and a boot as a new process would make it.
public abstract class UnoTest : GameTest
{
    // The lines logged so far, as "<LogType>: <text>".
    protected string[] Logged { get { lock (Logs) return Logs.Select(l => l.type + ": " + l.text).ToArray(); } }
    protected bool HasLine(string line) => Logged.Contains(line);

    // Player.Reset clears the engine, but these start-up statics of the game outlive it in one test process
    // (a new app starts with them empty): the initializers' run-once flag, the main thread ThreadHelper records
    // and the log back end (whose frame loop lived on the destroyed TimerSystem).
    protected static void FreshBoot()
    {
        typeof(AppInitializerRunner).Reflection().SetFieldValue("_ran", false, true);
        typeof(ThreadHelper).Reflection().SetFieldValue("mainThread", null, true);
        typeof(ULog).Reflection().SetFieldValue("_endPoint", null, true);
        Boot();
    }
}
