using System.Collections.Generic;
using System.Linq;
using DigitalOpus.MB.Core;
using MathStartNum;
using UnityEngine;
using UnityEngine.StandIn;
using UtilityTools;
using Xunit;

// Job 37: the number puzzle (PuzzlePictureManager placed in the puzzle scene, its pieces, creator and director).
public class NumberPuzzleTests : PuzzleTest
{
    [Fact]
    public void TheLevelPictureSplitsIntoNumberedPiecesThatArePlayedToTheEndAndSaved()
    {
        var pm = StartPuzzle();
        var level = MathStartNum.ConfigManager.GetPuzzleLevelConfigData(1, 1);
        var picture = Resources.Load<Texture2D>("MathStartNum/关卡/" + level.LevelName);
        var parts = pm.PuzzleParts.ToList();
        Assert.All(parts, p =>
        {
            Assert.Equal(p.MathNum, p.SubQuads.Count);
            Assert.Contains(p.MathNum, level.PuzzleNumbers.Select(n => n.MathNumber));
            Assert.True(p.IsShowing && !p.IsFinished);
        });
        Assert.Equal(picture.GetPixels().Count(c => c.a > pm.LimitColorAlpha), parts.Sum(p => p.SubQuads.Count));
        Assert.Equal(level.AllStarNum, parts.Count(p => p.IsStar));

        pm.FinishPuzzleByPlayer(parts.First(p => !p.IsStar));   // each piece saves the board: the level is in play
        Assert.Equal(PuzzleUnlockState.Playing, Model.GetSubLevelData(1, 1).State);
        Assert.Equal(parts.Count, Model.GetPuzzlePartSaveDates(1, 1).Count);
        Assert.Single(Model.GetPuzzlePartSaveDates(1, 1), s => s.IsFinished);

        foreach (var p in parts) pm.FinishPuzzleByPlayer(p);    // what the cheat button does
        Player.Run(1f);                                         // star flights land
        Assert.All(parts, p => Assert.True(p.IsFinished));
        Assert.Equal(PuzzleUnlockState.Finished, Model.GetSubLevelData(1, 1).State);   // (slip: the last save reset it)
        Assert.Empty(Model.GetPuzzlePartSaveDates(1, 1));
        Assert.True(StarPanel.activeSelf);                      // the level end shows
    }

    // Slip mended: a piece finished again (a second call, or a star landing on it) was counted again, so the end came
    // while pieces were still unfinished.
    [Fact]
    public void APieceFinishedTwiceCountsOnce()
    {
        var pm = StartPuzzle();
        var parts = pm.PuzzleParts.ToList();
        pm.FinishPuzzleByPlayer(parts[0]);
        foreach (var p in parts.Take(parts.Count - 1)) pm.FinishPuzzleByPlayer(p);
        Player.Step();
        Assert.False(StarPanel.activeSelf);
        Assert.Equal(PuzzleUnlockState.Playing, Model.GetSubLevelData(1, 1).State);
        pm.FinishPuzzleByPlayer(parts[^1]);
        Assert.True(StarPanel.activeSelf);
    }

    // Slip mended: a board restored from a save that no longer fits is shown afresh, and showing a piece again dropped
    // its baked meshes: finished, it showed no cells and kept its lines.
    [Fact]
    public void APieceShownAgainAfterABadSaveStillShowsItsCellsWhenFinished()
    {
        var pm = StartPuzzle();
        var part = pm.PuzzleParts.First(p => p.SubQuads.Count > 1 && p.partClassifyType != PuzzlePartClassifyType.Irregular);
        Model.GetSubLevelData(1, 1).SetPuzzlePartSaveDates(new List<PuzzlePartSaveDate>
        {
            new PuzzlePartSaveDate { Name = part.name, PuzzleShowType = PuzzleShowType.Dot },
            new PuzzlePartSaveDate { Name = "a piece of an older layout" },
        });
        pm.Init(1, 1);
        part = pm.PuzzleParts.Single(p => p.name == part.name);
        pm.FinishPuzzleByPlayer(part);
        var baked = part.GetComponents<MB3_MeshBaker>().Select(b => b.meshCombiner.resultSceneObject).ToList();
        Assert.Contains(baked, r => r.activeSelf && !r.name.EndsWith("虚线"));
        Assert.DoesNotContain(baked, r => r.activeSelf && r.name.EndsWith("虚线"));
    }

    // Slip mended: the centre was chosen by the parity of every cell the irregular rule gathered, not of the piece's own
    // cells, so a 2-piece cut from a 3-cell area sat on its second cell.
    [Fact]
    public void AnIrregularPieceSitsBetweenItsOwnCells()
    {
        LazyNoMonoSingleton<PuzzleUtility>.Ins.InitCheckColor(true);
        var row = new LrSubQuad();
        for (int k = 0; k < 3; k++)
        {
            var q = new GameObject("(0," + k + ")", typeof(MeshRenderer)).AddComponent<SubQuad>();
            q.transform.position = new Vector3(k, 0);
            q.LeftDottedLine = q.RightDottedLine = q.UpDottedLine = q.DownDottedLine = new GameObject[0];
            q.CurSubBase = new SubBase { Go = q.gameObject, Color = Color.red, IndexY = k };
            row.SubQuads.Add(q);
        }
        var director = new PuzzlePartDirector();
        director.SetParent(new GameObject("Puzzle").transform);
        director.SetSubObjects(new List<LrSubQuad> { row });
        director.SetPuzzlePart(new NumberBase(2, 1, PuzzlePartClassifyType.Irregular), 0, 0);
        var part = director.GetAllPuzzleParts().Single();
        Assert.Equal(2, part.SubQuads.Count);
        Assert.Equal(new Vector3(.5f, 0), part.transform.position);
    }

    // Fault mended: the left and right limits were tested the wrong way round, so a picture inside them shrank on and on
    // (past the smallest size, to a mirrored negative scale).
    [Fact]
    public void ThePictureIsShrunkJustInsideItsLimitMarkers()
    {
        var pm = StartPuzzle();
        var limits = pm.GetComponents<GameObjectInfo>().Single(i => i.Desc == "限制");
        float Limit(string edge, int axis) => limits.GetInfoByDesc(edge).transform.position[axis];
        var floats = pm.GetComponent<FloatInfo>();
        float scale = pm.transform.parent.localScale.x;
        Assert.InRange(scale, floats.GetInfoByDesc("拼图最小"), floats.GetInfoByDesc("拼图最大") - .01f);
        Assert.All(pm.PuzzleParts.SelectMany(p => p.SubQuads), q =>
        {
            Assert.InRange(q.LeftDottedLine[0].transform.position.x, Limit("左边缘", 0), Limit("右边缘", 0));
            Assert.InRange(q.RightDottedLine[0].transform.position.x, Limit("左边缘", 0), Limit("右边缘", 0));
            Assert.InRange(q.DownDottedLine[0].transform.position.y, Limit("下边缘", 1), Limit("上边缘", 1));
            Assert.InRange(q.UpDottedLine[0].transform.position.y, Limit("下边缘", 1), Limit("上边缘", 1));
        });
    }

    // Fault mended: a part whose number already had a group went into the group made last, and was shown the way
    // another number's proportions say.
    [Fact]
    public void EachNumberIsShownTheWayItsOwnProportionsSay()
    {
        var pm = StartPuzzle();
        var level = MathStartNum.ConfigManager.GetPuzzleLevelConfigData(1, 1);
        level.PuzzleNumbers = new List<PuzzleNumber>
        {
            new PuzzleNumber { MathNumber = 3, PuzzlePartModels = new List<NumberBase> { new NumberBase(3, 4, PuzzlePartClassifyType.Lr) } },
            new PuzzleNumber { MathNumber = 2, PuzzlePartModels = new List<NumberBase> { new NumberBase(2, 3, PuzzlePartClassifyType.Irregular) } },
            new PuzzleNumber { MathNumber = 3, PuzzlePartModels = new List<NumberBase> { new NumberBase(3, 2, PuzzlePartClassifyType.Ud) } },
            new PuzzleNumber { MathNumber = 1, PuzzlePartModels = new List<NumberBase> { new NumberBase(1, 99, PuzzlePartClassifyType.Lr) } },
        };
        var shown = new Dictionary<int, PuzzleShowType> { [3] = PuzzleShowType.Dot, [2] = PuzzleShowType.Guide, [1] = PuzzleShowType.ShowNum };
        level.NumShowProportions = shown.Select(n => new NumPuzzleShowTypeProportion
        {
            Num = n.Key,
            ShowProportions = new List<PuzzleShowTypeProportion> { new PuzzleShowTypeProportion { ShowType = n.Value, Proportion = 100 } },
        }).ToList();
        Model.GetSubLevelData(1, 1).SetPuzzlePartSaveDates(new List<PuzzlePartSaveDate>());
        pm.Init(1, 1);
        Assert.Contains(pm.PuzzleParts, p => p.MathNum == 3 && p.partClassifyType == PuzzlePartClassifyType.Ud);
        Assert.All(pm.PuzzleParts, p => Assert.Equal(shown[p.MathNum], p.ShowType));
    }
}
