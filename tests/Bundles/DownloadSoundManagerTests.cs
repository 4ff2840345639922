/*
 * Checks that a download prompt plays its clip for the set language. Asking again for the prompt
 * that is playing leaves it running, while another prompt starts from the beginning.
 */
using Talmenix.Uno;
using Talmenix.Uno.AssetBundleManager;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Job 25: download prompt sounds (DownloadSoundManager, its language from the helper the bundle manager sets).
public class DownloadSoundManagerTests : GameTest
{
    [Fact]
    public void PromptOfTheLanguagePlaysOnceAndIsNotRestartedWhilePlaying()
    {
        BundleSetup.StartManager();
        var sounds = LazyMonoSingleton<DownloadSoundManager>.Ins;
        var source = sounds.GetComponent<AudioSource>();

        sounds.PlaySound(DownSoundType.正在下载);
        Assert.True(sounds.IsPlaying());
        Assert.Equal("downing", source.clip.name);
        Player.Run(0.05f);
        float at = source.time;
        sounds.PlaySound(DownSoundType.正在下载);
        // An unchanged play time shows the clip was not started again.
        Assert.Equal(at, source.time);

        sounds.PlaySound(DownSoundType.无网络);   // another prompt starts over
        Assert.Equal("nowifi", source.clip.name);
        Assert.Equal(0f, source.time);
        Player.Run(0.2f);
        // The prompt has ended within 0.2 s.
        Assert.False(sounds.IsPlaying());
    }
}
