/*
 * Opens the parent gate through the overlay and answers it by tapping on-screen digit buttons. The
 * three asked digits are read back from their numeral labels, and a wrong digit makes the asked
 * one wobble without resetting progress. Success fires half a second after the third right tap.
 * Closing fails the gate unless it has passed, and a second gate is not opened while one is up.
 */
using System;
using UnityEngine;
using UnityEngine.StandIn;
using UtilityTools.Project.Base;
using Xunit;

// Job 52: the parent gate from its prefab through CommonUI: three numerals to tap in order.
public class ParentGateTests : ScreenTest
{
    /// <summary>
    /// Numeral labels in digit order, so a label's index is the digit it asks for.
    /// </summary>
    static readonly string[] Numerals = { "零", "壹", "贰", "叁", "肆", "伍", "陆", "柒", "捌", "玖" };

    static ParentVerification Gate() => CommonUI.Instance.GetComponentInChildren<ParentVerification>();

    /// <summary>
    /// Maps the i-th asked label back to a digit from 0 to 9; a label missing from the table gives
    /// -1.
    /// </summary>
    static int Asked(ParentVerification gate, int i) =>
        Array.IndexOf(Numerals, gate.VerificationNumbers[i].GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text);

    /// <summary>
    /// Taps the button for that digit, then lets 0.1 s pass.
    /// </summary>
    static void TapDigit(ParentVerification gate, int digit)
    {
        UIInput.Tap(At(gate.Numbers[digit]));
        Player.Run(0.1f);
    }

    [Fact]
    public void ThreeRightTapsPassAndAWrongOneShakesWithoutLosingProgress()
    {
        int passed = 0, failed = 0;
        CommonUI.Instance.ShowParentVerification(() => passed++, () => failed++);
        var gate = Gate();
        Assert.Equal("", gate.FlowText.text);
        TapDigit(gate, Asked(gate, 0));
        // Adding 1 modulo 10 always picks a wrong digit; for example, an asked 9 taps 0.
        TapDigit(gate, (Asked(gate, 1) + 1) % 10);
        var z = gate.VerificationNumbers[1].localEulerAngles.z;
        // Euler z wraps into 0 to 360, so the smaller of z and 360 - z is the tilt either way; for
        // example, 355 counts as 5.
        Assert.InRange(Mathf.Min(z, 360 - z), 5f, 100f); // the asked digit wobbles
        // The wobble gets half a second to finish before the right digit is tapped.
        Player.Run(0.5f);
        TapDigit(gate, Asked(gate, 1));
        TapDigit(gate, Asked(gate, 2));
        Assert.Equal(0, passed); // success comes 0.5 s after the last digit
        Player.Run(0.5f);
        Assert.Equal(1, passed);
        Assert.Equal(0, failed);
        Assert.True(gate == null);
    }

    [Fact]
    public void CloseFailsTheGateButNotOnceItIsPassed()
    {
        int passed = 0, failed = 0, other = 0;
        CommonUI.Instance.ShowFlowVerification(() => passed++, () => failed++);
        CommonUI.Instance.ShowParentVerification(() => other++, () => other++); // one gate at a time
        var gate = Gate();
        Assert.Equal("允许小豚识字使用流量下载", gate.FlowText.text);
        UIInput.Tap(At(gate.CloseButton));
        Player.Run(0.5f);
        Assert.Equal((0, 1, 0), (passed, failed, other));
        Assert.True(gate == null);

        CommonUI.Instance.ShowParentVerification(() => passed++, () => failed++);
        gate = Gate();
        for (int i = 0; i < 3; i++) TapDigit(gate, Asked(gate, i));
        UIInput.Tap(At(gate.CloseButton));
        // Once the gate has passed, close does not call failure, so each count stays at one.
        Player.Run(1f);
        Assert.Equal((1, 1, 0), (passed, failed, other));
    }

    // The overlay's canvas sorts above the scene's UI: the digits take taps over the picker of a scene loaded after it.
    [Fact]
    public void OverTheMainScenesPickerTheDigitsTakeTheTaps()
    {
        // The main scene's builder is hooked on only for this test and taken off in finally, even
        // when an assertion throws.
        Player.SceneBuilding += Scenes.Place;
        try
        {
            var ui = CommonUI.Instance;
            Boot();
            int passed = 0;
            ui.ShowParentVerification(() => passed++, null);
            var gate = Gate();
            for (int i = 0; i < 3; i++) TapDigit(gate, Asked(gate, i));
            Player.Run(0.5f);
            Assert.Equal(1, passed);
        }
        finally
        {
            Player.SceneBuilding -= Scenes.Place;
        }
    }
}
