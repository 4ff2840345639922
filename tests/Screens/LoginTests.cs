/*
 * Opens the login screen through the overlay with success and failure callbacks and drives it. A
 * code login logs a request to the native shell, and a reply dispatched under its native message
 * name signs the user in, stores the phone, toasts and closes the screen. With no reply, a failure
 * toast shows, and the close button reports failure. A last test toggles the code and password
 * boxes.
 */
using System.Linq;
using Talmenix.Product;
using UnityEngine.StandIn;
using UtilityTools.Project.Base;
using Xunit;

// Job 54: the login screen; the request goes to the native shell, whose reply comes back as its native message.
public class LoginTests : ScreenTest
{
    /// <summary>
    /// The native message name under which the sign-in reply is dispatched.
    /// </summary>
    const string Reply = "PARENT_CENTER_USER_INFO_CHANGE_CALLBACK";

    /// <summary>
    /// The callbacks are chained on the screen before its first frame runs.
    /// </summary>
    static Login Open(System.Action<string> success, System.Action failure)
    {
        ParentCenterModel.ButtonState = true; // no press under way, as at app start
        var login = CommonUI.Instance.Show<Login>("ParentCenter/Login").OnSuccess(success).OnFailure(failure);
        Player.Step();
        return login;
    }

    [Fact]
    public void CodeLoginSendsTheRequestAndTheSignedInReplyClosesTheScreen()
    {
        string signedIn = null;
        bool failed = false;
        var login = Open(d => signedIn = d, () => failed = true);
        login.SetPhone("13800000000");
        // Log entries before this count belong to earlier steps and are skipped.
        int from = ProductCalls.Log.Count;
        PlatformInteractive.CodeLogin("13800000000", "2468");
        Assert.Contains(ProductCalls.Log.Skip(from), l => l.Contains("talmenix://account/postLogin") && l.Contains("13800000000") && l.Contains("2468"));

        const string data = "{\"code\":1,\"msg\":\"ok\"}";
        HandleNativeMessageAttribute.Dispatch(Reply, data);
        Player.Step();
        Assert.Equal(data, signedIn);
        Assert.False(failed);
        // Unity's overloaded == is true once the screen's object has been destroyed.
        Assert.True(login == null);
        Assert.Equal("13800000000", ParentCenterModel.ParentCenterData.Phone);
        Assert.Contains("Native.ShowToast(登录成功)", ProductCalls.Log.Skip(from));
    }

    [Fact]
    public void ARefusedLoginKeepsTheScreenWithItsMessageAndCloseFailsIt()
    {
        string signedIn = null;
        bool failed = false;
        var login = Open(d => signedIn = d, () => failed = true);
        int from = ProductCalls.Log.Count;
        PlatformInteractive.CodeLogin("13800000000", "2468"); // nobody signs in here: the shell stand-in refuses
        Player.Step();
        Assert.True(login != null);
        Assert.Contains("Native.ShowToast(登录失败)", ProductCalls.Log.Skip(from));

        // The close is tapped at its screen point, and 0.5 s passes before the failure callback is
        // checked.
        UIInput.Tap(At(login.CloseButton));
        Player.Run(0.5f);
        Assert.True(failed);
        Assert.Null(signedIn);
        Assert.True(login == null);
    }

    [Fact]
    public void TheSwitchButtonSwapsTheCodeAndPasswordBoxes()
    {
        var login = Open(null, null);
        var at = At(login.Container.Find("Switch").gameObject);
        UIInput.Tap(at);
        Assert.False(login.CodeBox.activeSelf);
        Assert.True(login.PasswordBox.activeSelf);
        // 0.6 s passes before the second tap, which swaps the boxes back.
        Player.Run(0.6f);
        UIInput.Tap(at);
        Assert.True(login.CodeBox.activeSelf);
        Assert.False(login.PasswordBox.activeSelf);
    }
}
