using System;
using System.IO;
using MathStartNum;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UtilityTools.Project.Base;
using Xunit;

// Job 44: the local save (DataSaveManager, AutoSaveData, the models) written on its triggers and read back.
public class SaveTests : FrameworkTest
{
    public SaveTests() { FreshSave(); }

    [Fact]
    public void ModelsAreWrittenWhenTheAppPausesAndReadBackAtTheNextStart()
    {
        CoinModel.Ins.Add(5);
        GuideModel.CompleteGuide(GuideType.拼图);
        Assert.False(File.Exists(SaveFile));
        Player.Pause(true);
        Assert.True(File.Exists(SaveFile));

        CoinModel.Ins.Add(3);          // kept in memory only
        FreshSave();
        Assert.Equal(5, CoinModel.Ins.Num);
        Assert.True(GuideModel.IsCompleteGuide(GuideType.拼图));
        Assert.False(GuideModel.IsCompleteGuide(GuideType.数字1));
    }

    // Saved on Escape, low memory, quit and leaving a scene, but not on leaving the loading or the init scene.
    [Fact]
    public void EachTriggerWritesTheFileButLeavingLoadingScenesDoesNot()
    {
        Player.Step();
        void Saves(bool expected, Action trigger)
        {
            File.Delete(SaveFile);
            trigger();
            Assert.Equal(expected, File.Exists(SaveFile));
        }
        Saves(true, () => { Player.Input.keys.Add(KeyCode.Escape); Player.Step(); Player.Input.keys.Clear(); });
        Saves(true, Player.LowMemory);
        Saves(true, Player.Quit);
        Saves(false, () => { SceneManager.LoadScene(SceneName.Loading.ToString()); Player.Step(); });
        Saves(false, () => { SceneManager.LoadScene(SceneName.InitScene.ToString()); Player.Step(); });
        Saves(false, () => { SceneManager.LoadScene(SceneName.StartScene.ToString()); Player.Step(); });
        Saves(true, () => { SceneManager.LoadScene(SceneName.Menu.ToString()); Player.Step(); });
    }

    // Slip mended: Delete saved before the models reloaded, so their stale values were written back (and the static
    // models never reloaded at all).
    [Fact]
    public void SignOutEmptiesTheModelsInMemoryAndOnDisk()
    {
        CoinModel.Ins.Add(5);
        GuideModel.CompleteGuide(GuideType.拼图);
        ParentCenterModel.SavePhone("13800000000");
        ParentCenterModel.ExitLogin();
        Assert.Equal(0, CoinModel.Ins.Num);
        Assert.False(GuideModel.IsCompleteGuide(GuideType.拼图));
        Assert.Equal(new ParentCenterData().Phone, ParentCenterModel.ParentCenterData.Phone);

        FreshSave();
        Assert.Equal(0, CoinModel.Ins.Num);
        Assert.False(GuideModel.IsCompleteGuide(GuideType.拼图));
    }

    // Slip mended: deleting another save file left the game on that emptied file, its models emptied with it.
    [Fact]
    public void DeletingAnotherSaveFileKeepsTheGameOnItsOwnData()
    {
        CoinModel.Ins.Add(5);
        DataSaveManager.Save();
        DataSaveManager.Delete(UtilityTools.Project.Base.DataDesc.SaveAsDataFileName);
        Assert.Equal(5, CoinModel.Ins.Num);
        CoinModel.Ins.Add(1);
        DataSaveManager.Save();
        FreshSave();
        Assert.Equal(6, CoinModel.Ins.Num);
    }
}
