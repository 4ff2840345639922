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

    // A tap on a flower where the main camera shows it (its physics raycaster finds the flower's collider).
    static GameObject TapFlower(ClickEvent flower) => UIInput.Tap(Camera.main.WorldToScreenPoint(flower.transform.position));

    // Slip mended on the way: a flower collected before the next appeared shortened the list, so a later flower took a
    // slot past its end: it could not be collected, and the end waited for its fallback delay.
    [Fact]
    public void FlowersTappedAsTheyAppearBecomeCoinsAndAStarThenBackShowsThePicker()
    {
        var end = EndLevel();
        int reward = MathStartNum.ConfigManager.GetPuzzleLevelConfigData(1, 1).RewardFlower;
        for (int i = 0; i < reward; i++)
        {
            Assert.True(Player.RunUntil(() => Flowers(end).Count > 0, 3f));
            Assert.Same(Flowers(end)[0].gameObject, TapFlower(Flowers(end)[0]));
        }
        Assert.True(Player.RunUntil(() => !StarPanel.activeSelf, 1f));
        Assert.Equal(reward, CoinModel.Ins.Num);
        Assert.Equal(reward.ToString(), MonoSingleton<PuzzleUIController>.Ins.CoinUI.CoinText.text);
        Assert.Equal(1, Model.GetSubLevelData(1, 1).StarNum);
        Assert.Equal(PuzzleUnlockState.Finished, Model.GetSubLevelData(1, 1).State);

        Tap(MonoSingleton<PuzzleUIController>.Ins.Back.transform);
        Player.Run(3f);
        Assert.Equal("PuzzleEditor", Application.loadedLevelName);
        var fish = Object.FindObjectOfType<PicLabel>().PicItems[1];   // the picker is shown; its next picture costs 3 flowers
        Tap(fish.PicImage);
        Player.Run(1f);
        Assert.Equal(PuzzleUnlockState.NotPlaying, Model.GetSubLevelData(1, 2).State);
        Assert.Equal("0", Object.FindObjectOfType<SelectPicManage>().CoinUIIns.CoinText.text);
        Tap(fish.PicImage);
        Player.Run(1f);                                  // a picture chosen here starts in place
        Assert.Same(Model.GetSubLevelData(1, 2), Model.LastPuzzleSubLevel);
        Assert.Equal("小鱼", PuzzlePicture);
        NoExceptionLogged();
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

    // Fault mended: the timed end, come while a tapped flower flew to the counter, sent that flower again (a second
    // coin), and its landing then ended the level a second time (a second star).
    [Fact]
    public void AFlowerStillFlyingWhenTheLevelEndsPaysOnceAndTheStarIsGivenOnce()
    {
        var end = EndLevel();
        Assert.True(Player.RunUntil(() => Flowers(end).Count > 0, 3f));
        TapFlower(Flowers(end)[0]);
        NotificationManager<string>.Instance.DispatchEvent(NotificationEvent.checkComplete.ToString());
        Player.Run(1f);
        Assert.Equal(MathStartNum.ConfigManager.GetPuzzleLevelConfigData(1, 1).RewardFlower, CoinModel.Ins.Num);
        Assert.Equal(1, Model.GetSubLevelData(1, 1).StarNum);
        NoExceptionLogged();
    }
}
