using System;
using System.Collections.Generic;
using System.Linq;
using Talmenix.Uno;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Job 6: audio channels (AudioMaster, AudioChannel, AudioMonitor, sequence, tempo, multi-track, relationships).
public class AudioChannelTests : GameTest
{
    const string Downing = "DownloadTipSound/zh/downing", NoWifi = "DownloadTipSound/zh/nowifi";   // 0.1 s clips in Resources

    // Channels are static and outlive Player.Reset, so each test takes its own.
    static AudioChannel Channel(string id, AudioPlayMode mode = AudioPlayMode.Default) => AudioMaster.Create("AudioChannelTests." + id, null, mode);
    /// <summary>
    /// A mono clip at 1000 samples a second, so the sample count is the length in milliseconds:
    /// Clip("a", 5) has 5000 samples, five seconds; the int cast drops anything finer than a
    /// millisecond.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    /// <summary>
    /// Sets mode, priority and looping in one call; tests that need delays, fades or a key limit
    /// build AudioPlayOptions themselves.
    /// </summary>
    static AudioData Play(AudioChannel ch, AudioClip clip, AudioPlayMode mode, int priority = 0, bool loop = false) =>
        ch.Play(clip, new AudioPlayOptions { PlayMode = mode, Priority = priority, Loop = loop });

    [Fact]
    public void ClipFromResourcesPlaysOnGameTimeAndEnds()
    {
        var ch = Channel("play");
        var data = ch.Play(Downing);
        bool completed = false;
        data.Complete.AddListener(() => completed = true);
        Assert.True(data.IsPlaying);
        Assert.Same(data, ch.CurrentAudio);
        // 0.05 s is half of the 0.1 s clip, so Complete has not fired yet; the next 0.1 s takes
        // game time to 0.15 s, past its end.
        Player.Run(0.05f);
        Assert.False(completed);
        Player.Run(0.1f);
        Assert.True(completed);
        Assert.True(data.IsDisposed);
        Assert.Empty(ch.AudioDataList);
        // A key with no clip behind it gives an empty AudioData, not null.
        Assert.True(ch.Play("DownloadTipSound/zh/none").IsEmpty);
    }

    [Fact]
    public void SingleSlotModesDecideWhetherTheNewAudioReplacesTheCurrent()
    {
        var ch = Channel("single");
        AudioClip a = Clip("a", 5), b = Clip("b", 5);
        var first = Play(ch, a, AudioPlayMode.Default);
        Assert.True(Play(ch, b, AudioPlayMode.Default).IsEmpty);              // busy
        Assert.True(Play(ch, a, AudioPlayMode.IgnoreFromSameKey).IsEmpty);    // same key
        // A different key gets past IgnoreFromSameKey and replaces the current audio; its priority
        // 5 is what the Priority attempts below are measured against.
        var second = Play(ch, b, AudioPlayMode.IgnoreFromSameKey, 5);
        Assert.True(first.IsDisposed);
        Assert.True(Play(ch, a, AudioPlayMode.Priority, 5).IsEmpty);          // equal priority loses
        var third = Play(ch, a, AudioPlayMode.Priority, 1);                   // lower number wins
        Assert.True(second.IsDisposed);
        // Interrupt replaces the current audio even though 9 is a worse priority than third's 1.
        var fourth = Play(ch, b, AudioPlayMode.Interrupt, 9);
        Assert.True(third.IsDisposed);
        Assert.Equal(new[] { fourth }, ch.AudioDataList);
    }

    [Fact]
    public void MultipleModesPlaySideBySideUpToTheLimitOfAKey()
    {
        var ch = Channel("multiple");
        AudioClip s = Clip("s", 5), t = Clip("t", 5);
        AudioData Copy(AudioMaxNumPlayStrategy strategy) =>
            ch.Play(s, new AudioPlayOptions { PlayMode = AudioPlayMode.Multiple, MaxNumAllowed = 2, MaxNumPlayStrategy = strategy });
        var one = Copy(AudioMaxNumPlayStrategy.PreventNewest);
        var two = Copy(AudioMaxNumPlayStrategy.PreventNewest);
        // MaxNumAllowed 2 caps copies of clip s: with two playing, PreventNewest refuses a third,
        // while ReplaceOldest below disposes the oldest (one) to make room.
        Assert.True(Copy(AudioMaxNumPlayStrategy.PreventNewest).IsEmpty);
        var three = Copy(AudioMaxNumPlayStrategy.ReplaceOldest);
        Assert.True(one.IsDisposed);
        // Copies of s are playing, so s is refused, but clip t, with another key, is taken.
        Assert.True(Play(ch, s, AudioPlayMode.MultipleIgnoreSameKey).IsEmpty);
        var other = Play(ch, t, AudioPlayMode.MultipleIgnoreSameKey);
        Assert.Equal(new[] { two, three, other }, ch.AudioDataList);
        Assert.True(ch.AudioDataList.All(d => d.IsPlaying));
        Assert.Null(ch.CurrentAudio);
    }

    [Fact]
    public void DelayFadesVolumeAndMuteShapeTheSource()
    {
        var ch = Channel("fade");
        // A 2 s clip with a 0.5 s delay plays from 0.5 s to 2.5 s of game time, fading in until
        // 1.0 s and fading out from 2.0 s.
        var data = ch.Play(Clip("f", 2), new AudioPlayOptions { Delay = 0.5f, FadeOptions = new AudioFadeOptions(0.5f, 0.5f) });
        Player.Run(0.4f);
        Assert.False(data.IsPlaying);
        Player.Run(0.35f);   // a quarter second into the fade in
        Assert.True(data.IsPlaying);
        Assert.InRange(data.Source.volume, 0.35f, 0.65f);
        Player.Run(0.75f);
        Assert.Equal(1f, data.Source.volume, 2);
        ch.Volume = 0.5f;
        ch.Mute = true;
        Player.Step();
        // Channel volume scales the source: full volume 1 times 0.5 gives 0.5, which shows after
        // one step.
        Assert.Equal(0.5f, data.Source.volume, 2);
        Assert.True(data.Source.mute);
        Player.Run(0.75f);   // a quarter second before the end
        // Halfway through the fade out, 0.5 of full volume times the channel's 0.5 gives about
        // 0.25.
        Assert.InRange(data.Source.volume, 0.15f, 0.35f);
        Player.Run(0.4f);
        Assert.True(data.IsDisposed);
    }

    [Fact]
    public void PauseHoldsEvenNewAudioAndStopEndsLoopsWithOrWithoutComplete()
    {
        var ch = Channel("pause");
        int completed = 0;
        AudioData Start(string name, bool loop)
        {
            // Multiple mode lets every clip of this test play side by side; each Complete adds to
            // the shared counter.
            var d = Play(ch, Clip(name, 1), AudioPlayMode.Multiple, loop: loop);
            d.Complete.AddListener(() => completed++);
            return d;
        }
        var looped = Start("loop", true);
        Start("once", false);
        // While paused, the looped source's time stays put, and audio started afterwards (late) is
        // held too.
        ch.Pause(true);
        float at = looped.Source.time;
        var late = Start("late", false);
        Player.Run(0.5f);
        Assert.Equal(at, looped.Source.time);
        Assert.False(late.IsPlaying);
        ch.UnPause();
        Player.Step();
        Assert.True(looped.IsPlaying && late.IsPlaying);

        ch.StopAll();   // loops stop at the end of their pass; Complete is raised
        // 1.2 s covers what is left of the 1 s clips, so loop, once and late each raise Complete
        // once: 3.
        Player.Run(1.2f);
        Assert.Empty(ch.AudioDataList);
        Assert.Equal(3, completed);

        Start("forced", true);
        // With these arguments the loop stops within one step and raises no Complete, so the count
        // stays 3.
        ch.StopAll(true, false);
        Player.Step();
        Assert.Empty(ch.AudioDataList);
        Assert.Equal(3, completed);
        var purged = Start("purged", true);
        // Purge disposes the audio at once, with no game time run.
        ch.Purge();
        Assert.True(purged.IsDisposed);
    }

    [Fact]
    public void SequencePlaysOneAfterAnotherAndRemovesItself()
    {
        var ch = Channel("sequence");
        var seq = ch.PlaySequence(new[] { Downing, NoWifi });
        // Each clip lasts 0.1 s: a step starts the first, 0.15 s later the second is current, and
        // 0.15 s more runs past its end.
        Player.Step();
        Assert.Equal(Downing, ch.CurrentAudio.Key);
        Player.Run(0.15f);
        Assert.Equal(NoWifi, ch.CurrentAudio.Key);
        Player.Run(0.15f);
        Assert.True(seq == null);
        Assert.Empty(ch.AudioDataList);
    }

    [Fact]
    public void TempoCountsBeatsAcrossLoops()
    {
        var ch = Channel("tempo");
        var beats = new List<int>();
        // 1200 beats a minute is 60 / 1200 = 0.05 s a beat; with 2 here, the reported beat counts
        // 0, 1, 0, 1 through the clip's loops.
        ch.PlayWithTempo(new AudioPlayOptions { Key = Downing, Loop = true }, 1200, beats.Add, 2, AudioTempo.TriggerMode.EveryBeat);
        Player.Run(0.5f);   // 0.05 s a beat, the 0.1 s clip looping
        // 0.5 s at 0.05 s a beat is about 10 beats; asking for at least 8 leaves room for frame
        // timing.
        Assert.True(beats.Count >= 8);
        Assert.Equal(Enumerable.Range(0, beats.Count).Select(i => i % 2), beats);
    }

    [Fact]
    public void MultiTrackLoopsItsTracksTogetherUntilDestroyed()
    {
        var ch = Channel("tracks");
        // Both tracks last 0.1 s, so two still playing at 0.3 s means they loop; destroying the
        // returned object's game object clears them within a step.
        var tracks = ch.StartMultiTrack(new[] { Downing, NoWifi });
        Player.Run(0.3f);
        Assert.Equal(2, ch.AudioDataList.Count(d => d.IsPlaying));
        UnityEngine.Object.Destroy(tracks.gameObject);
        Player.Step();
        Assert.Empty(ch.AudioDataList);
    }

    /// <summary>
    /// Logs each call as the audio's key, then '&gt;', then the related keys joined by commas.
    /// </summary>
    sealed class Recorder : IAudioRelationshipHandler
    {
        public readonly List<string> Seen = new List<string>();
        public void Handle(AudioRelationship r, AudioData audio, List<AudioData> related) =>
            Seen.Add(audio.Key + ">" + string.Join(",", related.Select(d => d.Key)));
    }

    [Fact]
    public void RelationshipHandlerGetsTheRelatedAudioOfItsChannels()
    {
        AudioChannel ch = Channel("related"), music = Channel("related.music");
        var rec = new Recorder();
        // With no TargetChannels, the first rule looks only in ch, so the bgm on music never
        // counts for voice; the second rule looks in music.
        var rules = new[]
        {
            new AudioRelationship { Channel = ch.ID, Key = "voice", RelatedKeys = new[] { "sfx", "bgm" }, Handler = rec },
            new AudioRelationship { Channel = ch.ID, Key = "voice2", RelatedKeys = new[] { "bgm" }, TargetChannels = new[] { music.ID }, Handler = rec },
        };
        AudioMaster.Relationships.AddRange(rules);
        try
        {
            Play(music, Clip("bgm", 5), AudioPlayMode.Default);
            Play(ch, Clip("voice", 5), AudioPlayMode.Multiple);   // nothing related is playing yet
            Play(ch, Clip("sfx", 5), AudioPlayMode.Multiple);
            Play(ch, Clip("voice", 5), AudioPlayMode.Multiple);
            Play(ch, Clip("voice2", 5), AudioPlayMode.Multiple);
            // The first voice finds nothing related and logs nothing; the second finds sfx; voice2
            // finds bgm on music; sfx has no rule of its own.
            Assert.Equal(new[] { "voice>sfx", "voice2>bgm" }, rec.Seen);
        }
        finally
        {
            // Relationships is static and shared, so the rules come out even when an assertion
            // fails.
            foreach (var r in rules) AudioMaster.Relationships.Remove(r);
        }
    }

    /// <summary>
    /// Keeps only the latest callback, so the test chooses when a load ends and with what clip or
    /// null.
    /// </summary>
    sealed class LaterLoader : IAudioLoader
    {
        public Action<AudioClip> Pending;
        public bool IsAsyncLoader => true;
        public AudioClip Load(string key) => null;
        public void Load(string key, Action<AudioClip> onLoaded) => Pending = onLoaded;
    }

    [Fact]
    public void AsyncLoadThatFailsEndsLikeASyncOne()
    {
        var loader = new LaterLoader();
        var ch = AudioMaster.Create("AudioChannelTests.async", loader, AudioPlayMode.Default);
        AudioData got = null;
        ch.Play(new AudioPlayOptions { Key = "missing" }, d => got = d);
        loader.Pending(null);
        Assert.True(got.IsEmpty);
        // Playing by key returns a placeholder at once; a null clip then disposes it and leaves
        // the channel empty.
        var placeholder = ch.Play("missing");
        loader.Pending(null);
        Assert.True(placeholder.IsDisposed);
        Assert.Empty(ch.AudioDataList);

        var later = ch.Play("arrives");
        Assert.False(later.IsPlaying);
        // The clip arrives: the same AudioData returned before the load starts playing and becomes
        // the current audio.
        loader.Pending(Clip("arrives", 1));
        Assert.True(later.IsPlaying);
        Assert.Same(later, ch.CurrentAudio);
    }
}
