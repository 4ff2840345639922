using System;
using System.Collections.Generic;
using UnityEngine;

// Base of the 009 screen tests: exceptions the player logs (from Update, coroutines, lifecycle calls) are kept.
public abstract class ScreenTest : GameTest, IDisposable
{
    protected readonly List<string> Exceptions = new List<string>();

    protected ScreenTest() { Application.logMessageReceived += Collect; }

    void Collect(string text, string stack, LogType type) { if (type == LogType.Exception) Exceptions.Add(text); }

    public virtual void Dispose() => Application.logMessageReceived -= Collect;

    // The overlay canvas draws in screen pixels: a UI object's world x/y is its screen point.
    protected static Vector2 At(GameObject go) => go.transform.position;
}
