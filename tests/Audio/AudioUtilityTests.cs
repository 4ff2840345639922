/*
 * Checks PlayNumberVoice with the shipped voice bundle. The number becomes vSZBB9 followed by
 * three digits, so 7 becomes vSZBB9007. completeAction waits for the clip's end, or runs at once
 * when no clip exists.
 */
using MathStartNum;
using UnityEngine.StandIn;
using UtilityTools.Project.Base;
using Xunit;

// Job 41 (number voice): AudioUtility.PlayNumberVoice speaks vSZBB9<number> from the shipped voice bundle.
public class AudioUtilityTests : GameTest
{
    public AudioUtilityTests()
    {
        BundleSetup.StartManager();
        // The Voice channel is static, so it is purged so that no voice from another test stays in
        // it.
        AudioManager.Voice.Purge();
    }

    [Fact]
    public void NumberIsSpokenAndTheCallbackWaitsForItsEnd()
    {
        int done = 0;
        AudioUtility.Ins.PlayNumberVoice(7, completeAction: () => done++);
        Assert.True(AudioManager.Voice.GetAudio("vSZBB9007").IsPlaying);
        Assert.Equal(0, done);
        // 0.2 s passes the end of the clip, which is when the callback runs.
        Player.Run(0.2f);
        Assert.Equal(1, done);

        AudioUtility.Ins.PlayNumberVoice(100);
        Assert.NotNull(AudioManager.Voice.GetAudio("vSZBB9100"));
        NoExceptionLogged();
        Assert.DoesNotContain(Logs, l => l.text.Contains("不存在音频文件"));
    }

    [Fact]
    public void MissingNumberClipCallsBackAtOnce()
    {
        int done = 0;
        AudioUtility.Ins.PlayNumberVoice(101, completeAction: () => done++);
        // 101 has no clip, so the callback has already run before PlayNumberVoice returns.
        Assert.Equal(1, done);
    }
}
