// The start: does Unity's part for the game. Boots the engine stand-in with the four game assemblies (their
// [RuntimeInitializeOnLoadMethod]s and the Uno app initializers run, the first build scene loads), steps frames for
// the seconds given on the command line (default 3), and exits; the game's log goes to the console.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine.StandIn;

static class Program
{
    static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3f;
        Player.SceneBuilding += Scenes.Place;
        Player.Boot(Assembly.Load("bb-uno"), Assembly.Load("bb-uno-internal"), Assembly.Load("DataConvert"), Assembly.Load("Assembly-CSharp"));
        Player.Run(seconds);
        Player.Quit();
        Console.WriteLine($"[Player] ran {UnityEngine.Time.frameCount} frames ({seconds} s of game time)");
        return 0;
    }
}
