/*
 * Extension methods on MonoBehaviour that send playback and control requests to the three
 * AudioManager channels: Sound, Music and Voice. The mono argument is only passed along to other
 * methods of this class. Clips come from one of four places: a path (asset bundle first, then
 * Resources, through LoadAudioClip), RM.LoadResourcesAssetBundle with a fixed extension, the
 * SceneAudioManager list, or a ready AudioClip. Each play call builds AudioPlayOptions whose Key
 * is the clip's name, and GetAudio, IsPlaying and DestroyAudio later look entries up by that name.
 * The control methods take an AudioType, where Null addresses all three channels at once.
 */
using Talmenix.Uno;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Static extension class, so any MonoBehaviour can call these as this.PlaySound(...),
    /// this.PauseAllAudio() and so on.
    /// </summary>
    public static class AudioMonoBehaviourExtension
    {
        #region 音频
        #region 播放
        /// <summary>
        /// 播放音效
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="path"></param>
        /// <param name="audioPlayMode"></param>
        /// <returns></returns>
        public static AudioData PlaySound(this MonoBehaviour mono, string path, AudioPlayMode audioPlayMode = AudioPlayMode.没有就创建)
        {
            // If the path loads nothing, the clip is null and the overload below returns null,
            // after LoadAudioClip has already logged the error.
            return PlaySound(mono, LoadAudioClip(path), audioPlayMode);
        }

        /// <summary>
        /// 播放音效
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="audioClip"></param>
        /// <param name="audioPlayMode"></param>
        /// <returns></returns>
        public static AudioData PlaySound(this MonoBehaviour mono, AudioClip audioClip, AudioPlayMode audioPlayMode = AudioPlayMode.没有就创建)
        {
            // With a null clip nothing is played, and the caller gets null instead of an
            // AudioData.
            if (audioClip == null)
            {
                return null;
            }
            // The key is the clip name, so clips with equal names share one key; GetAudio later
            // finds the entry by this same name.
            var audioOptions = new AudioPlayOptions()
            {
                Key = audioClip.name,
                PlayMode = audioPlayMode
            };
            return AudioManager.Sound.Play(audioClip, audioOptions);
        }

        /// <summary>
        /// 播放背景音乐
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="path"></param>
        /// <param name="audioPlayMode"></param>
        /// <param name="loop"></param>
        /// <returns></returns>
        public static AudioData PlayBGM(this MonoBehaviour mono, string path, AudioPlayMode audioPlayMode = AudioPlayMode.第一次不播放第二次覆盖, bool loop = true)
        {
            // BGM uses different defaults from sound: the mode is 第一次不播放第二次覆盖, and looping stays
            // on unless the caller passes false.
            return PlayBGM(mono, LoadAudioClip(path), audioPlayMode, loop);
        }

        /// <summary>
        /// 播放背景音乐
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="audioClip"></param>
        /// <param name="audioPlayMode"></param>
        /// <param name="loop"></param>
        /// <returns></returns>
        public static AudioData PlayBGM(this MonoBehaviour mono, AudioClip audioClip, AudioPlayMode audioPlayMode = AudioPlayMode.第一次不播放第二次覆盖, bool loop = true)
        {
            if (audioClip == null)
            {
                return null;
            }
            // Same options as PlaySound, plus Loop, but the clip goes to the Music channel instead
            // of Sound.
            var audioOptions = new AudioPlayOptions()
            {
                Key = audioClip.name,
                PlayMode = audioPlayMode,
                Loop = loop
            };
            return AudioManager.Music.Play(audioClip, audioOptions);
        }

        /// <summary>
        /// 播放音频
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="path"></param>
        /// <param name="audioPlayMode"></param>
        /// <returns></returns>
        public static AudioData PlayVoice(this MonoBehaviour mono, string path, AudioPlayMode audioPlayMode = AudioPlayMode.找不到从0开始进行播放)
        {
            // The voice path overload defaults to 找不到从0开始进行播放 and goes to the Voice channel.
            return PlayVoice(mono, LoadAudioClip(path), audioPlayMode);
        }

        /// <summary>
        /// 播放低权重人生
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="path"></param>
        /// <param name="audioPlayMode"></param>
        /// <returns></returns>
        public static AudioData PlayVoice(this MonoBehaviour mono, string path, int priority)
        {
            // The priority overload resolves the path the same way; the clip overload below then
            // fixes the mode to 只有一个.
            return PlayVoice(mono, LoadAudioClip(path), priority);
        }

        /// <summary>
        /// 播放随机语音
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public static AudioData PlayVoice(this MonoBehaviour mono, params string[] list)
        {
            // The path played is whatever GlobalModel.GetVoice returns for the given list. It is
            // loaded like any other path and uses the default voice mode.
            string randomPath = GlobalModel.GetVoice(list);
            return PlayVoice(mono, LoadAudioClip(randomPath), AudioPlayMode.找不到从0开始进行播放);
        }

        /// <summary>
        /// 播放低权重人生
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="audioClip"></param>
        /// <param name="audioPlayMode"></param>
        /// <returns></returns>
        public static AudioData PlayVoice(this MonoBehaviour mono, AudioClip audioClip, int priority)
        {
            if (audioClip == null)
            {
                return null;
            }
            // The play mode is fixed here whatever the caller wants, and only Priority varies; the
            // Voice channel receives both values.
            var audioOptions = new AudioPlayOptions()
            {
                Key = audioClip.name,
                PlayMode = AudioPlayMode.只有一个,
                Priority = priority
            };
            return AudioManager.Voice.Play(audioClip, audioOptions);
        }

        /// <summary>
        /// 播放音频
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="audioClip"></param>
        /// <param name="audioPlayMode"></param>
        /// <returns></returns>
        public static AudioData PlayVoice(this MonoBehaviour mono, AudioClip audioClip, AudioPlayMode audioPlayMode = AudioPlayMode.找不到从0开始进行播放)
        {
            if (audioClip == null)
            {
                return null;
            }
            var audioOptions = new AudioPlayOptions()
            {
                Key = audioClip.name,
                PlayMode = audioPlayMode
            };

            return AudioManager.Voice.Play(audioClip, audioOptions);
        }

        /// <summary>
        /// 播放单词语音
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="word"></param>
        /// <param name="audioPlayMode"></param>
        /// <returns></returns>
        public static AudioData PlayWordVoice(this MonoBehaviour mono, string word, AudioPlayMode audioPlayMode = AudioPlayMode.找不到从0开始进行播放)
        {
            // A word becomes a folder path: for example, "apple" gives "Audios/字/apple", with
            // ".mp3" passed separately to RM.LoadResourcesAssetBundle. This method itself logs
            // nothing when the result is null, unlike LoadAudioClip.
            return PlayVoice(mono, RM.LoadResourcesAssetBundle<AudioClip>($"Audios/字/{word}", ".mp3"), audioPlayMode);
        }

        /// <summary>
        /// 播放音效
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="soundName"></param>
        /// <param name="audioPlayMode"></param>
        /// <returns></returns>
        public static AudioData PlayResourcesSound(this MonoBehaviour mono, string soundName, AudioPlayMode audioPlayMode = AudioPlayMode.马上播放)
        {
            // Resource sounds and BGM are looked up with ".ogg", and resource voices with ".mp3".
            // The default mode here is 马上播放 instead of the path overload's default.
            return PlaySound(mono, RM.LoadResourcesAssetBundle<AudioClip>(soundName, ".ogg"), audioPlayMode);
        }

        /// <summary>
        /// 播放背景音乐
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="soundName"></param>
        /// <param name="audioPlayMode"></param>
        /// <returns></returns>
        public static AudioData PlayResourcesBGM(this MonoBehaviour mono, string soundName, AudioPlayMode audioPlayMode = AudioPlayMode.马上播放)
        {
            // This entry point always plays with looping on.
            return PlayBGM(mono, RM.LoadResourcesAssetBundle<AudioClip>(soundName, ".ogg"), audioPlayMode, true);
        }

        /// <summary>
        /// 播放人声
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="audioName"></param>
        /// <param name="audioPlayMode"></param>
        /// <returns></returns>
        public static AudioData PlayResourcesVoice(this MonoBehaviour mono, string soundName, AudioPlayMode audioPlayMode = AudioPlayMode.马上播放)
        {
            return PlayVoice(mono, RM.LoadResourcesAssetBundle<AudioClip>(soundName, ".mp3"), audioPlayMode);
        }

        /// <summary>
        /// 播放通用点击音效
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="audioName"></param>
        /// <param name="audioPlayMode"></param>
        public static AudioData PlayCommonClick(this MonoBehaviour mono, string soundName = null, AudioPlayMode audioPlayMode = AudioPlayMode.马上播放)
        {
            // A null name falls back to the shared click key AudioKeys.Sound.sfxSZBB00001. That
            // key is passed to PlaySound as a path, so it goes through LoadAudioClip.
            if (soundName == null)
            {
                soundName = AudioKeys.Sound.sfxSZBB00001;
            }
            return PlaySound(mono, soundName, AudioPlayMode.没有就创建);
        }

        /// <summary>
        /// 点击音效
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="path"></param>
        public static void PlayClickSound(this MonoBehaviour mono, string path)
        {
            // Plays outside the AudioManager channels, on a new GameObject named "ClickSound"
            // created for each call.
            var clickAudioSource = new GameObject("ClickSound").AddComponent<AudioSource>();
            clickAudioSource.clip = LoadAudioClip(path);
            // ClickSoundListener destroys this GameObject once the source stops playing, so the
            // object lives only as long as the clip.
            clickAudioSource.gameObject.AddComponent<ClickSoundListener>();
            clickAudioSource.Play();
        }
        #endregion

        #region 控制
        /// <summary>
        /// 设置通道声音大小
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="audioType"></param>
        /// <param name="volume"></param>
        public static void SetAudioChannelVolume(this MonoBehaviour mono, AudioType audioType = AudioType.Null, float volume = 1)
        {
            // AudioType.Null means every channel, while 背景音乐, 人声 and 音效 pick Music, Voice and
            // Sound; any other value changes nothing.
            switch (audioType)
            {
                case AudioType.Null:
                    AudioManager.Music.Volume = volume;
                    AudioManager.Voice.Volume = volume;
                    AudioManager.Sound.Volume = volume;
                    break;
                case AudioType.背景音乐:
                    AudioManager.Music.Volume = volume;
                    break;
                case AudioType.人声:
                    AudioManager.Voice.Volume = volume;
                    break;
                case AudioType.音效:
                    AudioManager.Sound.Volume = volume;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 删除音频
        /// </summary>
        /// <param name="audioName"></param>
        public static void DestroyAudio(this MonoBehaviour mono, string audioName)
        {
            // Looks the entry up by name across all channels; when nothing matches, the
            // null-conditional call does nothing.
            var playerAudioData = mono.GetAudio(audioName);
            playerAudioData?.DisposeAudio();
        }

        /// <summary>
        /// 获取音频数据
        /// </summary>
        /// <param name="audioName"></param>
        public static AudioData GetAudio(this MonoBehaviour mono, string audioName)
        {
            // Strips folders and extension so that a load path matches the name-based key; for
            // example, "Audios/字/apple.mp3" becomes "apple".
            audioName = System.IO.Path.GetFileNameWithoutExtension(audioName);
            AudioData playerAudioData = null;
            // Channels are searched in the order Music, Voice, Sound, and the first hit wins. A
            // name present in several channels therefore resolves to its music entry.
            playerAudioData = AudioManager.Music.GetAudio(audioName);
            if (playerAudioData != null)
            {
                return playerAudioData;
            }
            playerAudioData = AudioManager.Voice.GetAudio(audioName);
            if (playerAudioData != null)
            {
                return playerAudioData;
            }
            // Returns null when no channel has the name.
            playerAudioData = AudioManager.Sound.GetAudio(audioName);
            return playerAudioData;
        }

        /// <summary>
        /// 删除所有音频
        /// </summary> 
        public static void DestroyAllAudio(this MonoBehaviour mono, AudioType audioType = AudioType.Null)
        {
            // Uses the same AudioType mapping as SetAudioChannelVolume and calls Purge on the
            // chosen channels.
            switch (audioType)
            {
                case AudioType.Null:
                    AudioManager.Music.Purge();
                    AudioManager.Voice.Purge();
                    AudioManager.Sound.Purge();
                    break;
                case AudioType.背景音乐:
                    AudioManager.Music.Purge();
                    break;
                case AudioType.人声:
                    AudioManager.Voice.Purge();
                    break;
                case AudioType.音效:
                    AudioManager.Sound.Purge();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 暂停所有音频
        /// </summary>
        public static void PauseAllAudio(this MonoBehaviour mono, AudioType audioType = AudioType.Null, bool immediate = true)
        {
            // immediate is passed unchanged to each chosen channel's Pause.
            switch (audioType)
            {
                case AudioType.Null:
                    AudioManager.Music.Pause(immediate);
                    AudioManager.Voice.Pause(immediate);
                    AudioManager.Sound.Pause(immediate);
                    break;
                case AudioType.背景音乐:
                    AudioManager.Music.Pause(immediate);
                    break;
                case AudioType.人声:
                    AudioManager.Voice.Pause(immediate);
                    break;
                case AudioType.音效:
                    AudioManager.Sound.Pause(immediate);
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// 恢复所有音频
        /// </summary>
        public static void UnPauseAllAudio(this MonoBehaviour mono, AudioType audioType = AudioType.Null)
        {
            // Same channel mapping; UnPause takes no flag, unlike Pause.
            switch (audioType)
            {
                case AudioType.Null:
                    AudioManager.Music.UnPause();
                    AudioManager.Voice.UnPause();
                    AudioManager.Sound.UnPause();
                    break;
                case AudioType.背景音乐:
                    AudioManager.Music.UnPause();
                    break;
                case AudioType.人声:
                    AudioManager.Voice.UnPause();
                    break;
                case AudioType.音效:
                    AudioManager.Sound.UnPause();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 播放场景语音
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="audioName"></param>
        /// <param name="audioPlayMode"></param>
        /// <returns></returns>
        public static AudioData PlaySceneVoice(this MonoBehaviour mono, string audioName, AudioPlayMode audioPlayMode = AudioPlayMode.找不到从0开始进行播放)
        {
            // List.Find returns null when no scene clip has exactly this name, with no extension
            // stripping here. PlayVoice then returns null, with no fallback to LoadAudioClip.
            return PlayVoice(mono, MonoSingleton<SceneAudioManager>.Ins.AudioClips.Find(n => n.name == audioName), audioPlayMode);
        }

        /// <summary>
        /// 播放场景音效
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="audioName"></param>
        /// <param name="audioPlayMode"></param>
        /// <returns></returns>
        public static AudioData PlaySceneSound(this MonoBehaviour mono, string audioName, AudioPlayMode audioPlayMode = AudioPlayMode.没有就创建)
        {
            // Same exact-name search in the scene list, played on the Sound channel with the sound
            // defaults.
            return PlaySound(mono, MonoSingleton<SceneAudioManager>.Ins.AudioClips.Find(n => n.name == audioName), audioPlayMode);
        }

        /// <summary>
        /// 播放场景背景音乐
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="audioName"></param>
        /// <param name="audioPlayMode"></param>
        /// <param name="loop"></param>
        /// <returns></returns>
        public static AudioData PlaySceneBGM(this MonoBehaviour mono, string audioName, AudioPlayMode audioPlayMode = AudioPlayMode.第一次不播放第二次覆盖, bool loop = true)
        {
            // Same exact-name search, played on the Music channel with the BGM defaults and loop
            // flag.
            return PlayBGM(mono, MonoSingleton<SceneAudioManager>.Ins.AudioClips.Find(n => n.name == audioName), audioPlayMode, loop);
        }
        #endregion

        /// <summary>
        /// 获取音频状态
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="audioName"></param>
        /// <returns></returns>
        public static bool IsPlaying(this MonoBehaviour mono, string audioName)
        {
            AudioData playerAudioData = mono.GetAudio(audioName);
            // A name with no entry in any channel reports false instead of throwing.
            return playerAudioData == null ? false : playerAudioData.IsPlaying;
        }
        #endregion

        #region Tool
        /// <summary>
        /// Shared loader for every path-based overload: it tries the asset bundle first, then
        /// Resources.Load with the same path, and logs an error and returns null if both fail.
        /// </summary>
        private static AudioClip LoadAudioClip(string path)
        {
            var audioClip = RM.AssetBundleResources.LoadAudioClip(path);
            if (audioClip == null)
            {
                // Resources.Load takes a path relative to a Resources folder without its
                // extension, so the same string has to work for both lookups.
                audioClip = Resources.Load<AudioClip>(path);
            }
            if (audioClip == null)
            {
                DebugBuild.LogError("路径:" + path + "下，不存在音频文件，请检查");
            }
            return audioClip;
        }
        #endregion
    }
}
