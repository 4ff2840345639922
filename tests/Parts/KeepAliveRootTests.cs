/*
 * Checks that the first DontDestroyTool survives a scene load, that a second copy and an ordinary
 * scene object do not, and that the static Instance still points at the first.
 */
using Talmenix.GoogleBannerLimit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

// Job 32: DontDestroyTool keeps its first instance across scene loads; a later copy removes itself.
public class KeepAliveRootTests : GameTest
{
    [Fact]
    public void FirstRootSurvivesSceneLoadsAndACopyGoes()
    {
        Boot();
        var first = new GameObject("Root").AddComponent<DontDestroyTool>();
        var copy = new GameObject("Root").AddComponent<DontDestroyTool>();
        var sceneObject = new GameObject("scene object");
        SceneManager.LoadScene("Menu");
        Player.Step();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.True(first != null);
        // Unity's overloaded == reports a destroyed object as null, so this shows that the copy
        // was removed.
        Assert.True(copy == null);
        Assert.True(sceneObject == null);
        Assert.Same(first, DontDestroyTool.Instance);
    }
}
