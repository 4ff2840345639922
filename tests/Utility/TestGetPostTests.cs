using UnityEngine;
using UnityEngine.StandIn;
using UtilityTools;
using Xunit;

// Job 63: the HTTP sample TestGetPost (HttpWebRequestHelper) against the game server stand-in's video list.
public class TestGetPostTests : UtilityTest
{
    [Fact]
    public void StartPostsForTheVideoListAndLogsTheFirstName()
    {
        using (new ServerScope())
        {
            new GameObject("sample").AddComponent<TestGetPost>();
            Assert.True(Player.RunUntil(() => Logged(LogType.Error, "status:"), 5));
            Assert.True(Logged(LogType.Error, "status:Sample video"));
        }
    }
}
