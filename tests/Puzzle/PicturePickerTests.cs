using System.Collections.Generic;
using System.Linq;
using MathStartNum;
using UnityEngine;
using UnityEngine.StandIn;
using UtilityTools;
using Xunit;

// Job 39: the picture picker (SelectPicManage, PicLabel, PicItem placed in the main scene, the picture config).
public class PicturePickerTests : PuzzleTest
{
    // The label's layout group's part: its cells side by side.
    static List<PicItem> Cells()
    {
        var cells = Object.FindObjectOfType<PicLabel>().PicItems;
        for (int i = 0; i < cells.Count; i++) cells[i].transform.localPosition = new Vector3(250 * i - 125, 0);
        return cells;
    }

    static string PuzzlePicture => MonoSingleton<PuzzlePictureManager>.Ins.TargetObj.GetComponent<Renderer>().material.mainTexture.name;

    [Fact]
    public void ALockedPictureIsUnlockedWithFlowersAndTheChosenPictureStartsItsLevel()
    {
        Boot();
        Player.Run(.5f);
        var cells = Cells();
        Assert.Equal(new[] { "小房子", "小鱼" }, cells.Select(c => c.PicImage.sprite.name));
        Assert.Equal(new[] { false, true }, cells.Select(c => c.LockImage.activeSelf));
        Assert.Equal("3", cells[1].StarNumText.text);   // its price in flowers

        Tap(cells[1].PicImage);                         // no flowers yet
        Player.Run(.5f);
        Assert.Equal(PuzzleUnlockState.Lock, Model.GetSubLevelData(1, 2).State);

        CoinModel.Ins.Add(3);
        Tap(cells[1].PicImage);
        Player.Run(1f);                                 // the flowers fly from the counter to the cell
        Assert.Equal(PuzzleUnlockState.NotPlaying, Model.GetSubLevelData(1, 2).State);
        Assert.Equal(0, CoinModel.Ins.Num);
        Assert.False(cells[1].LockImage.activeSelf);

        Tap(cells[1].PicImage);
        Player.Run(3f);                                 // through the loading scene
        Assert.Equal("StartScene", Application.loadedLevelName);
        Assert.Same(Model.GetSubLevelData(1, 2), Model.LastPuzzleSubLevel);
        Assert.Equal("小鱼", PuzzlePicture);
    }

    // In the puzzle scene the picker starts the chosen picture in place.
    [Fact]
    public void InThePuzzleSceneTheChosenPictureStartsInPlace()
    {
        StartPuzzle();
        Model.SetSubLevelState(1, 2, PuzzleUnlockState.NotPlaying);
        Object.FindObjectOfType<SelectPicManage>().UpdateItemState();
        Tap(Cells()[1].PicImage);
        Player.Run(1f);
        Assert.Equal("StartScene", Application.loadedLevelName);
        Assert.Same(Model.GetSubLevelData(1, 2), Model.LastPuzzleSubLevel);
        Assert.Equal("小鱼", PuzzlePicture);
    }
}
