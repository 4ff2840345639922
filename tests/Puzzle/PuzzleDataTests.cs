using System.Collections.Generic;
using System.Linq;
using MathStartNum;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Job 40: the puzzle data (PuzzleModel, CoinModel, ConfigManager, the level and same-colour configs).
public class PuzzleDataTests : PuzzleTest
{
    [Fact]
    public void LevelsGrowFromTheConfigAndProgressAndCoinsSurviveARestart()
    {
        var levels = MathStartNum.ConfigManager.GetPuzzleLevelDatas();
        Assert.Equal(levels.Select(l => (l.Level, l.SubLevel)), Model.PuzzleLevels.Select(l => (l.Level, l.SubLevel)));
        Assert.Equal(new[] { PuzzleUnlockState.NotPlaying, PuzzleUnlockState.Lock }, Model.PuzzleLevels.Select(l => l.State));
        Assert.Same(Model.PuzzleLevels[0], Model.LastPuzzleSubLevel);
        Assert.Equal(levels[1].LevelName, MathStartNum.ConfigManager.GetCurLevelSameColors(1, 2).LevelName);

        CoinModel.Ins.Add(4);
        for (int i = 0; i < 4; i++) Model.LastPuzzleSubLevel.AddStar();
        Model.SetSubLevelState(1, 1, PuzzleUnlockState.Finished);
        Model.GetSubLevelData(1, 2).SetPuzzlePartSaveDates(new List<PuzzlePartSaveDate>
            { new PuzzlePartSaveDate { Name = "4(0,0)Lr", IsFinished = true, PuzzleShowType = PuzzleShowType.ShowNum } });
        Model.SetLastLevel(1, 2);
        Player.Pause(true);                             // the app goes to the background: saved
        CoinModel.Ins.Add(1, false);

        Restart();
        Assert.Equal(4, CoinModel.Ins.Num);
        Assert.Equal(new[] { PuzzleUnlockState.Finished, PuzzleUnlockState.Playing }, Model.PuzzleLevels.Select(l => l.State));
        Assert.Equal(3, Model.GetSubLevelData(1, 1).StarNum);   // stars stop at three
        var piece = Assert.Single(Model.GetPuzzlePartSaveDates(1, 2));
        Assert.Equal(("4(0,0)Lr", true, PuzzleShowType.ShowNum), (piece.Name, piece.IsFinished, piece.PuzzleShowType));
        Assert.Equal((1, 2), (Model.LastPuzzleSubLevel.Level, Model.LastPuzzleSubLevel.SubLevel));
    }

    // Slip mended: saving an empty board (as the save after the last piece does) set a finished level back to not
    // started.
    [Fact]
    public void ASavedBoardPutsTheLevelInPlayAnEmptyOneNotStartedButAFinishedLevelStaysFinished()
    {
        var level = Model.GetSubLevelData(1, 2);
        level.SetPuzzlePartSaveDates(new List<PuzzlePartSaveDate> { new PuzzlePartSaveDate() });
        Assert.Equal(PuzzleUnlockState.Playing, level.State);
        level.SetPuzzlePartSaveDates(new List<PuzzlePartSaveDate>());
        Assert.Equal(PuzzleUnlockState.NotPlaying, level.State);
        level.SetState(PuzzleUnlockState.Finished);
        level.SetPuzzlePartSaveDates(new List<PuzzlePartSaveDate>());
        Assert.Equal(PuzzleUnlockState.Finished, level.State);
    }

    // Slip mended: the same-colour list was walked to its own length but indexed the level list (out of range when it
    // is longer), and a colour list never set threw when swapped.
    [Fact]
    public void TheSameColourListFollowsTheLevelNames()
    {
        var red = new SameColor { Colors = new List<Color> { Color.red } };
        var data = ScriptableObject.CreateInstance<PuzzleLevelSameColorData>();
        data.PuzzleLevelDatas = new List<PuzzleSameColor>
        {
            new PuzzleSameColor { LevelName = "小鱼", SameColors = new List<SameColor> { red } },
            new PuzzleSameColor { LevelName = "小房子" },
            new PuzzleSameColor { LevelName = "a level since removed" },
        };
        data.InitByLevel();
        Assert.Equal(new[] { "小房子", "小鱼", "a level since removed" }, data.PuzzleLevelDatas.Select(d => d.LevelName));
        Assert.Equal((1, 2), (data.PuzzleLevelDatas[1].Level, data.PuzzleLevelDatas[1].SubLevel));
        Assert.Empty(data.PuzzleLevelDatas[0].SameColors);
        Assert.Same(red, Assert.Single(data.PuzzleLevelDatas[1].SameColors));
    }
}
