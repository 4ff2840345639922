using TMPro;
using UnityEngine;
using UnityEngine.StandIn;
using UtilityTools.Project.Base;
using Xunit;

// Job 51: the tip effects placed on a screen's objects: squash tip, shake, speaker arcs, typewriters; ObjectVisible.
public class TipEffectsTests : ScreenTest
{
    [Fact]
    public void ObjectVisibleReportsEnteringAndLeavingTheCamerasView()
    {
        var cam = new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };
        var go = new GameObject("Seen", typeof(MeshRenderer));
        go.transform.position = new Vector3(0, 0, 10);
        var visible = go.AddComponent<ObjectVisible>();
        var reports = new System.Collections.Generic.List<bool>();
        visible.ObjectBecameVisible = reports.Add;
        Player.Step();
        go.transform.position = new Vector3(0, 0, -10);
        Player.Step();
        Assert.Equal(new[] { true, false }, reports);
        Assert.False(visible.IsVisible);
    }

    // 009b §F14/F15: SetStartScale was overwritten by StartTip, and StopTip's kill stopped nothing.
    [Fact]
    public void ScaleTipSquashesAroundItsStartScaleAndStopsAtOnce()
    {
        var go = new GameObject("Tip");
        var tip = go.AddComponent<ScaleTip>();
        tip.SetStartScale(new Vector3(2, 2, 1));
        tip.StartTip(0.1f, 1f);
        Player.Run(0.9f); // one squash: 0.1 s wait, 0.75 s long
        Assert.Equal(new Vector3(2, 2, 1), go.transform.localScale);
        Player.Run(0.3f); // inside the second squash
        tip.StopTip();
        var held = go.transform.localScale;
        Assert.NotEqual(new Vector3(2, 2, 1), held);
        Player.Run(1f);
        Assert.Equal(held, go.transform.localScale);
        Assert.False(tip.IsTipping);
    }

    [Fact]
    public void ShakeAndSpeakerArcsAnimateAndComeToRest()
    {
        var shaken = new GameObject("Shake").transform;
        bool ended = false;
        shaken.ShakeZ(30, () => ended = true);
        Player.Run(0.1f);
        Assert.NotEqual(Vector3.zero, shaken.localEulerAngles);
        Player.Run(0.45f);
        Assert.True(ended);
        Assert.Equal(Vector3.zero, shaken.localEulerAngles);

        var horn = new GameObject("Horn");
        horn.SetActive(false); // its arcs are there before it wakes, as in a prefab
        for (int i = 0; i < 3; i++) new GameObject("Arc" + i).transform.SetParent(horn.transform);
        var arcs = horn.AddComponent<HornAnimation>();
        horn.SetActive(true);
        bool Shown(int i) => horn.transform.GetChild(i).gameObject.activeSelf;
        arcs.StartPlay();
        Player.Run(0.35f);
        Assert.True(Shown(0) && !Shown(1) && !Shown(2));
        Player.Run(1f); // arcs 2 and 3, then all hidden
        Assert.False(Shown(0) || Shown(1) || Shown(2));
        arcs.StopPlay();
        Assert.True(Shown(0) && Shown(1) && Shown(2));
    }

    // 009b §F17: the typewriters showed at most one character a frame and stopped at the time given, cutting long text.
    [Fact]
    public void TypewritersShowTheWholeTextWhenItIsLongerThanTheTimeAllows()
    {
        var text = new GameObject("Text").AddComponent<TextMeshProUGUI>();
        bool ended = false;
        TypingEffect2.Ins.Play(0.05f, "床前明月光疑是地上霜", text).OnEnd(() => ended = true);
        Player.Run(0.2f);
        Assert.True(ended);
        Assert.Equal("床前明月光疑是地上霜", text.text);

        var line = new GameObject("Line");
        line.SetActive(false);
        var slots = new SpellingWord[4];
        for (int i = 0; i < 4; i++)
        {
            slots[i] = new GameObject("W" + i).AddComponent<SpellingWord>();
            slots[i].transform.SetParent(line.transform);
            slots[i].Spelling = new GameObject("S").AddComponent<TextMeshProUGUI>();
            slots[i].Word = new GameObject("W").AddComponent<TextMeshProUGUI>();
        }
        var typing = line.AddComponent<TypingEffect>();
        typing.SpellingWords = slots;
        line.SetActive(true);
        ended = false;
        typing.Play("chuáng/qián/míng/yuè/guāng/yí", "床前明月光疑", 0.05f).OnEnd(() => ended = true);
        Player.Run(0.2f);
        // Six characters on four slots: the last two start the slots over.
        Assert.True(ended);
        Assert.Equal("疑", slots[1].Word.text);
        Assert.Equal("yí", slots[1].Spelling.text);
        Assert.False(slots[2].gameObject.activeSelf);

        // Slip mended: a Play during a Play ran a second typing beside the first, at double pace, ending twice.
        int ends = 0;
        typing.Play("chuáng/qián/míng/yuè", "床前明月", 1f).OnEnd(() => ends++);
        Player.Run(0.3f);
        typing.Play("chuáng/qián/míng/yuè", "床前明月", 1f);
        Player.Run(0.6f);
        Assert.Equal(0, ends);
        Player.Run(0.5f);
        Assert.Equal(1, ends);
        ends = 0;
        TypingEffect2.Ins.Play(1f, "床前明月光", text).OnEnd(() => ends++);
        Player.Run(0.3f);
        TypingEffect2.Ins.Play(1f, "床前明月光", text);
        Player.Run(1.5f);
        Assert.Equal(1, ends);
        Assert.Equal("床前明月光", text.text);
    }
}
