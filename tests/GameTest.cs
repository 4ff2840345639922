using System.Reflection;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a clean stand-in player (the engine's state is static, so tests run one at a time).
public abstract class GameTest
{
    protected GameTest() { Player.Reset(); }

    // Unity's part at start-up: the game's [RuntimeInitializeOnLoadMethod]s and the first build scene.
    protected static void Boot() =>
        Player.Boot(Assembly.Load("bb-uno"), Assembly.Load("bb-uno-internal"), Assembly.Load("DataConvert"), Assembly.Load("Assembly-CSharp"));
}
