using Talmenix.Uno.Lib;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// Job 34: the scene-transition mask from Resources/SceneTrans/SceneTransPrefab, driven by the Test4 demo's key D.
public class SceneTransTests : GameTest
{
    static readonly int Scale = Shader.PropertyToID("_MaskScale"), Centre = Shader.PropertyToID("_MaskCenter");

    static Material Mask() => Object.FindObjectOfType<SceneTrans>().GetComponentInChildren<Image>().material;

    static Transform Dot(Transform canvas, Vector2 at)
    {
        var go = new GameObject("dot", typeof(RectTransform), typeof(Image));
        go.transform.SetParent(canvas, false);
        go.transform.position = at;
        return go.transform;
    }

    [Fact]
    public void ShrinksOntoTheRedDotThenExpandsFromTheGreenOneAndGoes()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
        var demo = new GameObject("Test4").AddComponent<Test4>();
        demo.redOne = Dot(canvas, new Vector2(480, 270));
        demo.greenOne = Dot(canvas, new Vector2(1440, 810));
        Player.Step();
        Player.Input.keys.Add(KeyCode.D);
        Player.Step();
        Player.Input.keys.Clear();

        var mask = Mask();
        // A square of the canvas' long side (1920) over the 1920x1080 screen: (480,270) is (0.25, 0.359).
        Assert.Equal(new Vector4(0.25f, 0.359375f, 0, 0), mask.GetVector(Centre));
        Player.Run(0.25f);
        Assert.InRange(mask.GetFloat(Scale), 1.2f, 1.8f);
        Player.Run(0.3f);
        Assert.Equal(new Vector4(0.75f, 0.640625f, 0, 0), mask.GetVector(Centre));
        Player.Run(0.5f);
        Assert.Equal(3f, mask.GetFloat(Scale));
        Assert.Null(Object.FindObjectOfType<SceneTrans>());
    }

    // 004 §F: on an existing mask a Shrink's or Expand's screen position did not reach _MaskCenter.
    [Fact]
    public void ScreenPositionsMoveTheCentreOfAnExistingMask()
    {
        SceneTrans.Shrink(null, false, 0.2f, false);
        Player.Run(0.3f);
        var mask = Mask();
        Assert.Equal(new Vector4(0.5f, 0.5f, 0, 0), mask.GetVector(Centre));
        SceneTrans.Shrink(null, false, 0.2f, false, new SceneTrans.Options { shrinkScreenPosition = new Vector2(480, 270) });
        Assert.Equal(new Vector4(0.25f, 0.359375f, 0, 0), mask.GetVector(Centre));
        Player.Run(0.3f);
        SceneTrans.Expand(false, 0.2f, null, new SceneTrans.ExpandOptions { expandScreenPosition = new Vector2(1440, 810) });
        Assert.Equal(new Vector4(0.75f, 0.640625f, 0, 0), mask.GetVector(Centre));
    }

    // An Expand started by the shrink callback (auto-expand off) was dropped or reset to idle; the mask stayed covering.
    [Fact]
    public void AShrinkCallbackCanStartTheExpand()
    {
        bool expanded = false;
        SceneTrans.Shrink(() => SceneTrans.Expand(false, 0.2f, () => expanded = true), false, 0.2f, false);
        Player.Run(0.6f);
        Assert.True(expanded);
        Assert.Null(Object.FindObjectOfType<SceneTrans>());
    }

    // The Kill after an expand's callback removed the mask while the Shrink that the callback started ran.
    [Fact]
    public void AnExpandCallbackCanStartTheNextShrink()
    {
        bool shrunk = false;
        SceneTrans.Expand(false, 0.2f, () => SceneTrans.Shrink(() => shrunk = true, false, 0.2f, false));
        Player.Run(0.3f);
        Assert.False(shrunk);
        Player.Run(0.2f);
        Assert.True(shrunk);
    }
}
