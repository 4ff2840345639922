using System.Collections.Generic;
using System.Linq;
using MathStartNum;
using UnityEngine;
using UnityEngine.StandIn;
using UtilityTools;
using UtilityTools.Project.Base;
using Xunit;

// Job 39: the picture picker (SelectPicManage, PicLabel, PicItem placed in the main scene, the picture config).
public class PicturePickerTests : PuzzleTest
{
    // The cells as the label's grid lays them out.
    static List<PicItem> Cells() => Object.FindObjectOfType<PicLabel>().PicItems;

    static string CounterText => Object.FindObjectOfType<SelectPicManage>().CoinUIIns.CoinText.text;

    [Fact]
    public void ALockedPictureIsUnlockedWithFlowersAndTheChosenPictureStartsItsLevel()
    {
        Boot();
        Player.Run(.5f);
        var cells = Cells();
        Assert.Equal(new[] { "小房子", "小鱼" }, cells.Select(c => c.PicImage.sprite.name));
        Assert.Equal(new[] { false, true }, cells.Select(c => c.LockImage.activeSelf));
        Assert.Equal("3", cells[1].StarNumText.text);   // its price in flowers
        foreach (var cell in cells)                     // laid out side by side: each takes the taps on it
            Assert.Same(cell, UIInput.Raycast(ScreenPoint(cell.PicImage))[0].gameObject.GetComponentInParent<PicItem>());

        Tap(cells[1].PicImage);                         // no flowers yet
        Player.Run(.5f);
        Assert.Equal(PuzzleUnlockState.Lock, Model.GetSubLevelData(1, 2).State);

        CoinModel.Ins.Add(3);
        Assert.Equal("3", CounterText);
        Tap(cells[1].PicImage);
        Player.Run(1f);                                 // the flowers fly from the counter to the cell
        Assert.Equal(PuzzleUnlockState.NotPlaying, Model.GetSubLevelData(1, 2).State);
        Assert.Equal(0, CoinModel.Ins.Num);
        Assert.Equal("0", CounterText);
        Assert.False(cells[1].LockImage.activeSelf);

        Tap(cells[1].PicImage);
        Player.Run(3f);                                 // through the loading scene
        Assert.Equal("StartScene", Application.loadedLevelName);
        Assert.Same(Model.GetSubLevelData(1, 2), Model.LastPuzzleSubLevel);
        Assert.Equal("小鱼", PuzzlePicture);
        Assert.True(AudioManager.Music.GetAudio("bgmSZBB003").Source.loop);
        Assert.DoesNotContain(Logs, l => l.text.Contains("不存在音频文件"));
    }

    // The panel's button slides the picker away with its sound (a shipped placeholder clip). Fault mended: a tap while
    // the panel slid was not held back (the check looked at the picker, not at the panel that slides), so a second
    // slide undid the first while the mask stayed on.
    [Fact]
    public void ThePanelButtonSlidesThePickerAwayWithItsSoundAndATapWhileItSlidesIsHeldBack()
    {
        Boot();
        Player.Run(.5f);
        var picker = Object.FindObjectOfType<SelectPicManage>();
        Tap(picker.InOutObj.transform);
        Assert.True(Player.RunUntil(() => AudioManager.Sound.GetAudio("sfxSZBB00010") != null, 1f));
        Assert.True(Player.RunUntil(() => picker.GetIsMovingSelecPic(), 1f));
        Tap(picker.InOutObj.transform);
        Player.Run(1f);
        Assert.Equal(-822f, ((RectTransform)picker.transform.parent).anchoredPosition.x, 1);
        Assert.True(picker.LimitClickMask.enabled);
        Assert.DoesNotContain(Logs, l => l.text.Contains("不存在音频文件"));
    }
}
