using System.Collections.Generic;
using System.Linq;
using MathStartNum;
using UnityEngine;
using UnityEngine.StandIn;
using UtilityTools;
using Xunit;

// Job 38: the level end and the HUD (PuzzleEndShow, PuzzleUIController, CoinUI placed in the puzzle scene).
public class LevelEndTests : PuzzleTest
{
    static PuzzleEndShow EndLevel()
    {
        var pm = StartPuzzle();
        foreach (var p in pm.PuzzleParts.ToList()) pm.FinishPuzzleByPlayer(p);
        Assert.True(Player.RunUntil(() => StarPanel.activeSelf, 1f));
        return MonoSingleton<PuzzleEndShow>.Ins;
    }

    // The flowers on screen; the event system hands a tap on one to its click handler.
    static List<ClickEvent> Flowers(PuzzleEndShow end) => end.GetComponentsInChildren<ClickEvent>().ToList();

    [Fact]
    public void FlowersTappedAtTheLevelEndBecomeCoinsAndAStarThenBackLeavesThePuzzle()
    {
        var end = EndLevel();
        int reward = MathStartNum.ConfigManager.GetPuzzleLevelConfigData(1, 1).RewardFlower;
        Assert.True(Player.RunUntil(() => Flowers(end).Count == reward, 4f));
        foreach (var f in Flowers(end)) f.OnPointerClick(null);
        Player.Run(1f);
        Assert.False(StarPanel.activeSelf);
        Assert.Equal(reward, CoinModel.Ins.Num);
        Assert.Equal(reward.ToString(), MonoSingleton<PuzzleUIController>.Ins.CoinUI.CoinText.text);
        Assert.Equal(1, Model.GetSubLevelData(1, 1).StarNum);
        Assert.Equal(PuzzleUnlockState.Finished, Model.GetSubLevelData(1, 1).State);

        Tap(MonoSingleton<PuzzleUIController>.Ins.Back.transform);
        Player.Run(3f);
        Assert.Equal("PuzzleEditor", Application.loadedLevelName);
    }

    // Slip mended: a flower left untapped paid twice (its flight to the counter, and a coin for its slot).
    [Fact]
    public void FlowersLeftUntappedPayOneCoinEach()
    {
        EndLevel();
        Assert.True(Player.RunUntil(() => !StarPanel.activeSelf, 7f));   // the end completes by itself after its delay
        Player.Run(1f);
        Assert.Equal(3, CoinModel.Ins.Num);
    }

    // Slip mended: a flower collected before the next appeared shortened the list, so a later flower took a slot past
    // its end: it could not be collected, and the end waited for its fallback delay.
    [Fact]
    public void FlowersTappedAsTheyAppearEndTheLevelAtOnce()
    {
        var end = EndLevel();
        for (int i = 0; i < 3; i++)
        {
            Assert.True(Player.RunUntil(() => Flowers(end).Count > 0, 3f));
            Flowers(end)[0].OnPointerClick(null);
        }
        Assert.True(Player.RunUntil(() => !StarPanel.activeSelf, 1f));
        Assert.Equal(3, CoinModel.Ins.Num);
    }
}
