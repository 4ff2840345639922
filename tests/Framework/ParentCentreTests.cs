using System;
using Talmenix.Product;
using UtilityTools.Project.Base;
using Xunit;

// Job 53: the parent centre's settings (ParentCenterModel, ParentCenterData) and the VIP free-trial lock.
public class ParentCentreTests : FrameworkTest
{
    public ParentCentreTests() { FreshSave(); }

    // Slip mended on the way: the baby's name went to the native side but was never kept.
    [Fact]
    public void SettingsAreKeptAcrossAStartAndReachTheNativeSide()
    {
        ProductCalls.Log.Clear();
        ParentCenterModel.SavePhone("13800000000");
        ParentCenterModel.SetUseTime(30);
        ParentCenterModel.SetFlowProtect(false);
        ParentCenterModel.SetEyeCare(true);
        ParentCenterModel.SetBabyInfo("小明", 2020, 5, 1, "女");
        Assert.True(NativeUniApi.EyeCareShown);
        Assert.Contains(ProductCalls.Log, l => l.StartsWith("Native.OpenProtocolForSuccess(talmenix://account/updateUserInfo, { name = 小明"));

        DataSaveManager.Save();
        FreshSave();
        var d = ParentCenterModel.ParentCenterData;
        Assert.Equal(("13800000000", 30, false, true, "小明", 2), (d.Phone, d.UseTime, d.FlowProtect, d.EyeCare, d.Name, d.Sex));
        Assert.Equal(new DateTimeOffset(2020, 5, 1, 0, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds(), d.Birthday);
    }

    // Unpaid (as the purchase stand-in answers), a module is free once and locked after; a purchase lifts the lock
    // (slip mended: the VIP flag that the rules read was never set).
    [Fact]
    public void NonVipGetsOneFreeTryThenTheLockUntilAPurchase()
    {
        PlatformInteractive.ThirdPay(GlobalModel.GoodID, "30");
        Assert.False(PlatformInteractive.IsVIP() || ParentCenterModel.IsVip);
        Assert.True(ParentCenterModel.IsShowFreeTimes(SceneName.拼图场景));
        Assert.False(ParentCenterModel.IsShowLock(SceneName.拼图场景));
        ParentCenterModel.SetPlayedModule(SceneName.拼图场景);
        Assert.False(ParentCenterModel.IsShowFreeTimes(SceneName.拼图场景));
        Assert.True(ParentCenterModel.IsShowLock(SceneName.拼图场景));

        ParentCenterModel.BuySuccess();
        Assert.True(ParentCenterModel.IsVip);
        Assert.False(ParentCenterModel.IsShowLock(SceneName.拼图场景));
        ParentCenterModel.SetPlayedModule(SceneName.沙盒场景);
        Assert.False(ParentCenterModel.IsPlayedModule(SceneName.沙盒场景));
        Assert.False(ParentCenterModel.IsShowFreeTimes(SceneName.沙盒场景));
    }

    [Fact]
    public void LoginReplyCountsAsVipOnlyWithTheGamesOwnSku()
    {
        Assert.True(ParentCenterModel.CheckLoginVip("{\"in_app\":[{\"sku\":\"1\"},{\"sku\":\"" + GlobalModel.GoodIdent + "\"}]}"));
        Assert.False(ParentCenterModel.CheckLoginVip("{\"in_app\":[{\"sku\":\"1\"},{\"id\":\"" + GlobalModel.GoodIdent + "\"}]}"));
        Assert.False(ParentCenterModel.CheckLoginVip("{\"code\":1}"));
    }
}
