/*
 * Sends the save to the game server and fetches it back. A coin added locally is uploaded, spent,
 * and then restored by applying the downloaded data with UpdateData, and it must also survive a
 * reload from the save file. The second test checks that DownloadData and UploadData take their
 * failure callback when nothing was saved or no server runs.
 */
using MathStartNum;
using UtilityTools.Project.Base;
using Xunit;

// Job 45: the save sent to the game server stand-in and fetched back (DataSaveManager, UploadGameData, DownloadGameData).
public class CloudSaveTests : FrameworkTest
{
    public CloudSaveTests() { FreshSave(); }

    [Fact]
    public void SaveIsUploadedAndFetchedBackIntoTheModels()
    {
        using var server = new ServerScope();
        CoinModel.Ins.Add(7);
        bool uploaded = false;
        DataSaveManager.UploadData(() => uploaded = true);
        Assert.True(BundleSetup.Await(() => uploaded));

        // Spending the coins first means the later count of 7 can only come from the downloaded
        // data, not from memory.
        CoinModel.Ins.Consume(7);
        string data = null;
        DataSaveManager.DownloadData(d => data = d);
        Assert.True(BundleSetup.Await(() => data != null));
        DataSaveManager.UpdateData(data);
        Assert.Equal(7, CoinModel.Ins.Num);
        FreshSave();                       // also written to the file
        Assert.Equal(7, CoinModel.Ins.Num);
    }

    [Fact]
    public void NothingSavedOrNoServerFails()
    {
        bool failed = false;
        using (new ServerScope())
        {
            DataSaveManager.DownloadData(_ => Assert.Fail("nothing was saved"), () => failed = true);
            Assert.True(BundleSetup.Await(() => failed));
        }
        failed = false;
        DataSaveManager.UploadData(() => Assert.Fail("no server"), () => failed = true);
        Assert.True(BundleSetup.Await(() => failed));
    }
}
