/*
 * Checks that LogCheck.Show creates one panel that captures log messages; its private _logList is
 * read by reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UtilityTools;
using Xunit;

// Job 67: the on-screen log viewer LogCheck.
public class LogCheckTests : UtilityTest
{
    [Fact]
    public void ShowMakesOnePanelThatKeepsTheLast30Lines()
    {
        LogCheck.Show();
        var panel = Object.FindObjectOfType<LogCheck>();
        for (int i = 0; i < 35; i++) Debug.Log("line " + i);
        Debug.LogError("bad");

        var lines = (List<string>)typeof(LogCheck).GetField("_logList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
        Assert.Equal(30, lines.Count);
        Assert.StartsWith("<color=white>Log:line 6\n", lines[0]);
        Assert.StartsWith("<color=red>Error:bad\n", lines[29]);
    }
}
