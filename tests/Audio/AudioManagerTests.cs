/*
 * Tests the audio facade by playing clips on its three static channels: voices from resource
 * paths, and music and sounds from clips made in memory. Each test first calls Fresh, so that
 * entries and volumes left by an earlier test don't change what is found by name. Player.Step and
 * Player.Run move frames and time forward, which volume changes, unpausing and clip ends need
 * before they show. The last test checks components that play audio when they are enabled, the
 * click sound object, and SceneAudioManager's lookup by clip name.
 */
using System.Collections.Generic;
using Talmenix.Uno;
using UnityEngine;
using UnityEngine.StandIn;
using UtilityTools.Project.Base;
using Xunit;
using AudioType = UtilityTools.Project.Base.AudioType;

// Job 43: the game's audio facade (AudioManager and its channels, AudioMonoBehaviourExtension, AutoPlayPrefabSound,
// ClickSoundListener, SceneAudioManager).
public class AudioManagerTests : GameTest
{
    /// <summary>
    /// The clip has seconds × 1000 samples at 1000 Hz in one channel, so it lasts as many seconds
    /// as asked; Clip("tick", 0.1f) gives 100 samples, or 0.1 s, which Player.Run(0.2f) outlasts.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);

    // The facade's channels are static and outlive Player.Reset: emptied and set back first.
    static AudioManager Fresh()
    {
        var audio = AudioManager.Ins;
        audio.UnPauseAllAudio();
        audio.DestroyAllAudio();
        // With no arguments this sets the channel volumes back, which undoes the 0.5 that the
        // first test gives the 背景音乐 channel.
        audio.SetAudioChannelVolume();
        return audio;
    }

    [Fact]
    public void VoiceMusicAndSoundPlayOnTheirChannelsAndAreControlledByName()
    {
        var audio = Fresh();
        var voice = audio.PlayVoice("DownloadTipSound/zh/downing");
        var music = audio.PlayBGM(Clip("theme", 5));
        var sound = audio.PlaySound(Clip("pop", 5));
        // A voice played from a resource path is found under the last segment of that path, so
        // "DownloadTipSound/zh/downing" is found as "downing".
        Assert.Same(voice, AudioManager.Voice.GetAudio("downing"));
        Assert.Same(music, AudioManager.Music.GetAudio("theme"));
        // A sound played from a clip is kept under a key made from the clip name, so "pop" is
        // found as "Audios/pop.ogg".
        Assert.Same(sound, audio.GetAudio("Audios/pop.ogg"));
        Assert.True(music.Source.loop);

        audio.SetAudioChannelVolume(AudioType.背景音乐, 0.5f);
        // A frame has to pass before the new channel volume reaches the source, and only the music
        // source changes.
        Player.Step();
        Assert.Equal(0.5f, music.Source.volume, 2);
        Assert.Equal(1f, sound.Source.volume, 2);
        audio.PauseAllAudio();
        Assert.False(audio.IsPlaying("theme"));
        audio.UnPauseAllAudio();
        // Pausing takes effect at once, but a frame has to pass after unpausing before IsPlaying
        // is true again.
        Player.Step();
        Assert.True(audio.IsPlaying("theme"));
        audio.DestroyAudio("theme");
        Assert.True(music.IsDisposed);
        Assert.Null(audio.GetAudio("theme"));
        audio.DestroyAllAudio(AudioType.音效);
        Assert.Empty(AudioManager.Sound.AudioDataList);
        // When no clip exists at the path, PlaySound returns null, not an empty entry.
        Assert.Null(audio.PlaySound("Audios/none"));
    }

    [Fact]
    public void MusicKeepsOneTrackSoundsOverlapAndVoicesGoByPriority()
    {
        var audio = Fresh();
        AudioClip theme = Clip("theme", 5), pop = Clip("pop", 5), a = Clip("a", 5), b = Clip("b", 5);
        var music = audio.PlayBGM(theme);
        // Playing the music that is already playing returns an empty entry, and the track keeps
        // going.
        Assert.True(audio.PlayBGM(theme).IsEmpty);   // the same music is not restarted
        audio.PlayBGM(Clip("other", 5));
        Assert.True(music.IsDisposed);

        audio.PlaySound(pop);
        audio.PlaySound(Clip("click", 5));
        // Playing a sound that is already playing is refused, so the list holds two entries: pop
        // and click.
        Assert.True(audio.PlaySound(pop).IsEmpty);
        Assert.Equal(2, AudioManager.Sound.AudioDataList.Count);

        var low = audio.PlayVoice(a, 5);
        // A voice with the same priority value as the one playing is refused, while the value 1
        // below replaces the voice played at 5 and disposes it.
        Assert.True(audio.PlayVoice(b, 5).IsEmpty);
        audio.PlayVoice(b, 1);
        Assert.True(low.IsDisposed);
    }

    [Fact]
    public void PlacedComponentsPlayTheirClips()
    {
        var audio = Fresh();
        var prefab = new GameObject("Popup");
        // The objects are inactive while their components are set up, so the clips are already
        // assigned when SetActive(true) starts them.
        prefab.SetActive(false);
        prefab.AddComponent<AutoPlayPrefabSound>().AudioClip = Clip("open", 5);
        var toggled = new GameObject("Toggle");
        toggled.SetActive(false);
        var onEnable = toggled.AddComponent<AutoPlayPrefabSound>();
        onEnable.AudioClip = Clip("tick", 0.1f);
        onEnable.OnEnablePlay = true;
        prefab.SetActive(true);
        toggled.SetActive(true);
        Assert.True(audio.IsPlaying("open"));
        Assert.True(audio.IsPlaying("tick"));
        Player.Run(0.2f);
        Assert.False(audio.IsPlaying("tick"));
        toggled.SetActive(false);
        toggled.SetActive(true);
        // With OnEnablePlay set, every new enabling plays the clip again, after the 0.1 s tick has
        // ended.
        Assert.True(audio.IsPlaying("tick"));

        audio.PlayClickSound("DownloadTipSound/zh/downing");
        var click = GameObject.Find("ClickSound");
        Assert.True(click.GetComponent<AudioSource>().isPlaying);
        Player.Run(0.2f);
        // Unity's == on a destroyed object is true, so this shows that the ClickSound object is
        // removed once its clip ends.
        Assert.True(click == null);

        new GameObject("SceneAudio").AddComponent<SceneAudioManager>().AudioClips = new List<AudioClip> { Clip("scene", 5) };
        Assert.Same(audio.PlaySceneBGM("scene"), AudioManager.Music.GetAudio("scene"));
        // An unknown name gives null.
        Assert.Null(audio.PlaySceneVoice("none"));
    }
}
