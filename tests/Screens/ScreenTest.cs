using System;
using System.Collections.Generic;
using UnityEngine;

// Base of the 009 screen tests: exceptions the player logs (from Update, coroutines, lifecycle calls) are kept.
public abstract class ScreenTest : GameTest
{
    protected List<string> Exceptions => Logs.FindAll(l => l.type == LogType.Exception).ConvertAll(l => l.text);

    // The overlay canvas draws in screen pixels: a UI object's world x/y is its screen point.
    protected static Vector2 At(GameObject go) => go.transform.position;
}
