/*
 * Manages one playback channel, in which every Play overload either builds an AudioPlayOptions or
 * uses prewarmed data, and each playback that actually starts ends in the private Play(clip,
 * options, data). That method takes an AudioSource, applies the channel's volume, mute and pause
 * state, drives the source's AudioMonitor, and records the result in _auds and, outside the two
 * multiple modes, in CurrentAudio. On the load paths IsAbleToPlay judges the request by its play
 * mode before loading and again once the clip is in hand, so an async load that finishes after the
 * channel changed can still be rejected. DisposeAudio takes an entry out of the list, returns or
 * destroys its source and clears CurrentAudio when it matches. Volume, Mute and Pause are pushed
 * to every listed audio and copied onto each new source. AudioFadeOptions carries fade times, a
 * fade-in target volume and an ease or curve that the private Play hands to the monitor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// 音频通道
    /// </summary>
    public class AudioChannel
    {
        /// <summary>
        /// 正在使用的音频集合
        /// </summary>
        private List<AudioData> _auds;

        /// <summary>
        /// 音频加载器
        /// </summary>
        private IAudioLoader _audLoader;

        /// <summary>
        /// GO缓存池
        /// </summary>
        private GameObjectPool _pool;

        /// <summary>
        /// 音检值
        /// </summary>
        private float _volume;

        /// <summary>
        /// 静音
        /// </summary>
        private bool _mute;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="id">唯一ID. 一个项目可能有多种音源, 最好对不同的音源进行分通道播放, 区分对待. 比如背景音乐通道, 角色反馈通道</param>
        /// <param name="audLoader">音频加载器</param>
        /// <param name="pool">对象池, 非必要参数. 不使用的话则构建一个新的GameObject</param>
        public AudioChannel(string id, IAudioLoader audLoader, GameObjectPool pool)
        {
            // The channel starts at full volume, unmuted and unpaused; _pool may be null, in which
            // case DisposeAudio destroys sources instead of returning them to a pool.
            ID = id;
            _auds = new List<AudioData>();
            _audLoader = audLoader;
            _pool = pool;
            _volume = 1;
        }

        /// <summary>
        /// 正在使用的音频集合
        /// </summary>
        public IList<AudioData> AudioDataList
        {
            // Returns a read-only wrapper over the live list, so callers see later additions and
            // removals but cannot change the list themselves.
            get { return _auds.AsReadOnly(); }
        }

        /// <summary>
        /// 音频加载器
        /// </summary>
        public IAudioLoader AudioLoader
        {
            get { return _audLoader; }
        }

        /// <summary>
        /// 音量
        /// </summary>
        public float Volume
        {
            get { return _volume; }
            set
            {
                // Out-of-range values are clamped first (1.5 becomes 1, -0.2 becomes 0), so the
                // equality check compares the clamped value and setting the same value again does
                // no work.
                value = Mathf.Clamp01(value);
                if (_volume == value)
                    return;

                _volume = value;

                // Pushed to every audio already in the channel; audios started later read Volume
                // in the private Play instead.
                for (int i = 0; i < _auds.Count; i++)
                    _auds[i].Volume = _volume;
            }
        }

        /// <summary>
        /// 静音
        /// </summary>
        public bool Mute
        {
            get { return _mute; }
            set
            {
                // Same pattern as Volume: an unchanged value returns early, otherwise every listed
                // audio gets the new flag and new plays copy it onto their source.
                if (_mute == value)
                    return;
                _mute = value;
                for (int i = 0; i < _auds.Count; i++)
                    _auds[i].Mute = _mute;
            }
        }

        /// <summary>
        /// 频道ID
        /// </summary>
        public string ID { get; private set; }

        /// <summary>
        /// 当前播放的音频
        /// </summary>
        public AudioData CurrentAudio { get; private set; }

        /// <summary>
        /// 暂停
        /// </summary>
        public bool IsPaused { get; private set; }

        /// <summary>
        /// 这个通道里面所有音频的默认播放模式
        /// </summary>
        /// <remarks>
        /// 如果这个通道里面的所有音频都使用同一种播放方式. 
        /// 则可以只需要简化操作, 在外部修改这个属性以影响所有播放的操作. 
        /// 不必每次调用都设置一次播放方式.
        /// 而是通过控制这个参数进行操作并且只需要初始化一次即可.
        /// </remarks>
        public AudioPlayMode DefaultPlayMode { get; set; }

        /// <summary>
        /// 从当前通道中获取已经播放的音频
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public AudioData GetAudio(string key)
        {
            // Linear search for the first exact key match; with several same-key entries from
            // Multiple mode the earliest added wins, and null means no listed audio has the key.
            for (int i = 0; i < _auds.Count; i++)
            {
                if (_auds[i].Key == key)
                    return _auds[i];
            }
            return null;
        }

        /// <summary>
        /// 播放
        /// </summary>
        /// <param name="key"></param>
        /// <param name="loop"></param>
        /// <returns></returns>
        public AudioData Play(string key, bool loop = false)
        {
            // Uses the channel-wide DefaultPlayMode, so callers that set it once need not pass a
            // mode on every call.
            return Play(key, DefaultPlayMode, loop);
        }

        /// <summary>
        /// 播放音频
        /// </summary>
        /// <param name="key">音频的key, 根据audLoader对象的具体实现而定. 如果基于Resources加载, 就是"Resources/"相对路径, 如果AB加载, 就填写AB包内的相对路径</param>
        /// <param name="mode">播放模式</param>
        /// <param name="loop">循环标记</param>
        /// <remarks>
        /// <para>播放的时候如果播出错误则返回 AudioData.Empty</para>
        /// <para>AudioPlayMode具体定义参考文件AudioPlayMode.cs </para>
        /// </remarks>
        public AudioData Play(string key, AudioPlayMode mode, bool loop = false)
        {
            AudioPlayOptions opts = new AudioPlayOptions()
            {
                Key = key,
                Loop = loop,
                PlayMode = mode
            };

            return Play(opts);
        }

        /// <summary>
        /// Priority mode: IsAbleToPlay lets this start only when the current audio's Priority
        /// number is greater than the given one.
        /// </summary>
        public AudioData Play(string key, int priority, bool loop = false)
        {
            AudioPlayOptions opts = new AudioPlayOptions()
            {
                Key = key,
                Loop = loop,
                PlayMode = AudioPlayMode.Priority,
                Priority = priority
            };

            return Play(opts);
        }

        /// <summary>
        /// 播放音频
        /// </summary>
        /// <param name="options"></param>
        /// <returns></returns>
        public AudioData Play(AudioPlayOptions options)
        {
            // The first mode check runs before any loading so a rejected request costs no load;
            // the private Play checks again after the clip arrives.
            if (!IsAbleToPlay(options))
                return AudioData.Empty;

            if (_audLoader.IsAsyncLoader)
            {
                // Async loaders get a placeholder AudioData with no source, which the caller
                // receives at once; the loader callback fills it in through the private Play, or
                // disposes it if the load fails or the mode then rejects the play.
                AudioData data = new AudioData(options.Key, this, null, options.Priority);
                _audLoader.Load(options.Key, c => Play(c, options, data));
                return data;
            }
            else
            {
                // Sync loaders return the clip directly; a null clip is logged and reported as
                // AudioData.Empty without touching channel state.
                AudioClip clip = _audLoader.Load(options.Key);
                if (clip == null)
                {
                    Debug.LogError("无法无法从路径:" + options.Key + "加载音频");
                    return AudioData.Empty;
                }

                return Play(clip, options, null);
            }
        }

        /// <summary>
        /// 使用预热数据播放
        /// </summary>
        /// <param name="preWarmData"></param>
        /// <param name="loop"></param>
        /// <returns></returns>
        public AudioData Play(AudioPreWarmData preWarmData, bool loop = false)
        {
            // Prewarmed overloads skip the early IsAbleToPlay check because nothing needs loading;
            // the private Play still checks the mode once.
            if (preWarmData == null || preWarmData.IsEmpty)
            {
                return AudioData.Empty;
            }

            // play options.
            AudioPlayOptions options = new()
            {
                Key = preWarmData.Key,
                Loop = loop,
                PlayMode = DefaultPlayMode
            };

            // The AudioData made from the prewarmed data is passed in as existing data, so the
            // private Play uses its Source when it has one and only draws a new source from
            // AudioMaster otherwise.
            return Play(preWarmData.Clip, options, preWarmData.CreateAudioData(this));
        }

        /// <summary>
        /// 使用预热数据播放
        /// </summary>
        /// <param name="preWarmData"></param>
        /// <param name="mode"></param>
        /// <param name="loop"></param>
        /// <returns></returns>
        public AudioData Play(AudioPreWarmData preWarmData, AudioPlayMode mode, bool loop = false)
        {
            if (preWarmData == null || preWarmData.IsEmpty)
            {
                return AudioData.Empty;
            }

            // play options.
            AudioPlayOptions options = new()
            {
                Key = preWarmData.Key,
                Loop = loop,
                PlayMode = mode
            };

            return Play(preWarmData.Clip, options, preWarmData.CreateAudioData(this));
        }

        /// <summary>
        /// 使用预热数据播放
        /// </summary>
        /// <param name="preWarmData"></param>
        /// <param name="priority"></param>
        /// <param name="loop"></param>
        /// <returns></returns>
        public AudioData Play(AudioPreWarmData preWarmData, int priority, bool loop = false)
        {
            if (preWarmData == null || preWarmData.IsEmpty)
            {
                return AudioData.Empty;
            }

            // play options.
            AudioPlayOptions options = new()
            {
                Key = preWarmData.Key,
                Loop = loop,
                PlayMode = AudioPlayMode.Priority,
                Priority = priority,
            };

            // Here and in the options overload the priority goes both to the options, which
            // IsAbleToPlay reads, and to CreateAudioData, whereas the two overloads above call
            // CreateAudioData without a priority.
            return Play(preWarmData.Clip, options, preWarmData.CreateAudioData(this, priority));
        }

        /// <summary>
        /// 使用预热数据播放
        /// </summary>
        /// <param name="preWarmData"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public AudioData Play(AudioPreWarmData preWarmData, AudioPlayOptions options)
        {
            if (preWarmData == null || preWarmData.IsEmpty)
            {
                return AudioData.Empty;
            }

            return Play(preWarmData.Clip, options, preWarmData.CreateAudioData(this, options.Priority));
        }

        /// <summary>
        /// 使用预加载AudioClip播放
        /// 
        /// 预加载需要AliveAudioClip的支持，否则AudioClip可能会被销毁，导致播放失败
        /// </summary>
        /// <param name="clip"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public AudioData Play(AudioClip clip, AudioPlayOptions options)
        {
            // The key is always taken from the clip's name, replacing any Key in options, so
            // GetAudio and the same-key mode checks match that name.
            options.Key = clip.name;
            return Play(clip, options, null);
        }

        /// <summary>
        /// 播放一系列不同的音频
        /// </summary>
        /// <param name="keys">音频的key, 根据audLoader对象的具体实现而定. 如果基于Resources加载, 就是"Resources/"相对路径, 如果AB加载, 就填写AB包内的相对路径</param>
        public AudioSequence PlaySequence(IList<string> keys)
        {
            // Each key becomes its own options object with only Key set; play mode, loop and the
            // other fields keep the AudioPlayOptions defaults rather than DefaultPlayMode.
            return PlaySequence(keys.Select(k => new AudioPlayOptions { Key = k }).ToArray());
        }
        /// <summary>
        /// 播放一系列不同的音频
        /// </summary>
        public AudioSequence PlaySequence(IList<AudioPlayOptions> optionsList)
        {
            // The sequence runs on a new GameObject of its own, not on a pooled source.
            GameObject go = new GameObject("AudioSequence");
            AudioSequence seq = go.AddComponent<AudioSequence>();
            seq.SetData(this, optionsList);
            seq.AutoDispose = true;
            return seq;
        }

        /// <summary>
        /// 播放带有律动的声音。
        /// 
        /// 当音频对象播放完毕并且销毁的时候，请手动销毁节拍对象，否则可能会导致内存泄漏
        /// </summary>
        /// <param name="key"></param>
        /// <param name="bpm"></param>
        /// <param name="onTempo"></param>
        /// <param name="meterType"></param>
        /// <param name="triggerMode"></param>
        /// <returns></returns>
        public AudioTempo PlayWithTempo(string key, float bpm, Action<int> onTempo, int meterType = 4, AudioTempo.TriggerMode triggerMode = AudioTempo.TriggerMode.EveryBar)
        {
            // Loop is not set here, so it keeps the AudioPlayOptions default.
            AudioPlayOptions options = new AudioPlayOptions()
            {
                Key = key,
                PlayMode = DefaultPlayMode
            };

            return PlayWithTempo(options, bpm, onTempo, meterType, triggerMode);
        }

        /// <summary>
        /// 播放带有律动的声音。
        /// 
        /// 当音频对象播放完毕并且销毁的时候，请手动销毁节拍对象，否则可能会导致内存泄漏
        /// </summary>
        /// <param name="options"></param>
        /// <param name="bpm"></param>
        /// <param name="onTempo"></param>
        /// <param name="meterType"></param>
        /// <param name="triggerMode"></param>
        /// <returns></returns>
        public AudioTempo PlayWithTempo(AudioPlayOptions options, float bpm, Action<int> onTempo, int meterType = 4, AudioTempo.TriggerMode triggerMode = AudioTempo.TriggerMode.EveryBar)
        {
            // The tempo object is bound to whatever Play returns, including AudioData.Empty when
            // the play is rejected or the load fails, and it lives on its own GameObject that
            // DisposeAudio does not touch.
            AudioData audioData = this.Play(options);
            GameObject go = new GameObject("AudioTempo");
            AudioTempo at = go.AddComponent<AudioTempo>();
            at.SetData(audioData, bpm, meterType, triggerMode);
            at.OnTempo += onTempo;
            return at;
        }

        /// <summary>
        /// 开始一个多音轨演奏
        /// </summary>
        /// <param name="keys"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public MultiTrackAudio StartMultiTrack(IList<string> keys, MultiTrackAudioOptions options = null)
        {
            // Every track built from plain keys loops, unlike the single-key Play, which defaults
            // to no loop.
            return StartMultiTrack(keys.Select(k => new AudioPlayOptions { Key = k, Loop = true }).ToArray(), options);
        }

        public MultiTrackAudio StartMultiTrack(IList<AudioPlayOptions> optionsList, MultiTrackAudioOptions options = null)
        {
            GameObject go = new GameObject("MultiTrackAudio");
            MultiTrackAudio audio = go.AddComponent<MultiTrackAudio>();
            audio.SetData(this, optionsList, options);
            return audio;
        }

        /// <summary>
        /// 播放音频
        /// </summary>
        /// <param name="clip"></param>
        /// <param name="options"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private AudioData Play(AudioClip clip, AudioPlayOptions options, AudioData data)
        {
            // multi mode.
            bool isMultiMode = options.PlayMode == AudioPlayMode.Multiple ||
                               options.PlayMode == AudioPlayMode.MultipleIgnoreSameKey;

            // A failed async load ends as a failed sync one does: logged, placeholder disposed.
            if (clip == null)
            {
                Debug.LogError("无法无法从路径:" + options.Key + "加载音频");
                if (data != null)
                    DisposeAudio(data);
                return AudioData.Empty;
            }

            clip.name = options.Key;

            // Second mode check, against the channel state at the moment the clip is ready; for an
            // async load other plays may have started or ended since the first check, and a
            // rejected placeholder has its data released.
            if (!IsAbleToPlay(options))
            {
                if (data != null)
                    DisposeAudio(data);

                return AudioData.Empty;
            }
            else
            {
                // Outside the two multiple modes a new play replaces the current one; the old
                // audio is disposed only after the mode allowed the new play, so a rejected
                // request never stops what is playing.
                if (!isMultiMode && CurrentAudio != null && !CurrentAudio.IsEmpty)
                {
                    DisposeAudio(CurrentAudio);
                    CurrentAudio = null;
                }
            }

            AudioSource source = null;
            if (data != null)
            {
                // A placeholder or prewarmed data may already own a source; only when it has none
                // is one taken from AudioMaster with this channel's pool.
                source = data.Source ?? AudioMaster.GetAudioSource(_pool);
            }
            else
            {
                source = AudioMaster.GetAudioSource(_pool);
            }

            source.clip = clip;
            source.loop = options.Loop;

            // spatial settings.
            if (options.SpatialSettings.SpatialBlend > 0)
                options.SpatialSettings.ApplyTo(source);

            // Channel state is copied onto the new source, so an audio started while the channel
            // is paused starts paused.
            source.volume = Volume;
            source.mute = Mute;
            if (IsPaused) source.Pause();

            if (data != null)
            {
                // An existing data object gets its source through its Load method, called by
                // reflection, so the instance the caller already holds becomes the live one.
                data.Reflection().Invoke("Load", source);
            }
            else
            {
                data = new AudioData(options.Key, this, source, options.Priority);
            }

            // The source must carry an AudioMonitor, since the result is used without a null
            // check; the monitor gets the data and fade options, is restarted with the requested
            // delay and updated at once before Play returns.
            AudioMonitor monitor = source.GetComponent<AudioMonitor>();
            monitor.Data = data;
            monitor.FadeOptions = options.FadeOptions;
            monitor.ReStart(options.Delay);
            monitor.UpdateImmediately();

            if (UnoCfg.App.DisplayAudioSubtitles())
            {
                // Subtitles are looked up by the last path segment of the key, lower-cased: key
                // "Voice/Hero/Greet" gives "greet".
                var keyArr = data.Key.Split('/');
                Subtitles.Instance.ShowAudioSubtitles(keyArr[keyArr.Length - 1].ToLower());
            }

            if (!isMultiMode)
            {
                // Only single-play modes move CurrentAudio; audios started in a multiple mode are
                // tracked in _auds alone.
                CurrentAudio = data;
            }


            // Relationships registered with AudioMaster for this channel and key run after the new
            // audio is listed, so a search within this channel can also find the new audio.
            _auds.Add(data);
            var relations = AudioMaster.GetRelationships(this, data.Key);
            for (int i = 0; i < relations.Length; i++)
            {
                var rs = relations[i];
                // A relationship is used only when it has a handler and at least one related key.
                if (rs != null && rs.Handler != null && rs.RelatedKeys != null && rs.RelatedKeys.Length > 0)
                {
                    var lst = new List<AudioData>();

                    // CrossChannel relationships search by key through AudioMaster; otherwise the
                    // search runs over the named TargetChannels, or over this channel alone when
                    // none are named, and unknown channel IDs are skipped.
                    if (rs.CrossChannel)
                    {
                        foreach (string sKey in rs.RelatedKeys)
                        {
                            AudioData relatedAudio = AudioMaster.GetAudioData(sKey);
                            if (relatedAudio != null)
                                lst.Add(relatedAudio);
                        }
                    }
                    else
                    {
                        Action<AudioChannel> findRelated = channel =>
                        {
                            foreach (string sKey in rs.RelatedKeys)
                            {
                                AudioData relatedAudio = channel.GetAudio(sKey);
                                if (relatedAudio != null)
                                    lst.Add(relatedAudio);
                            }
                        };

                        if (rs.TargetChannels.IsNullOrEmpty())
                        {
                            findRelated.Invoke(this);
                        }
                        else
                        {
                            foreach (string sChannel in rs.TargetChannels)
                            {
                                AudioChannel channel = AudioMaster.Get(sChannel);
                                if (channel != null)
                                    findRelated.Invoke(channel);
                            }
                        }
                    }

                    // The handler runs only when at least one related audio is found, receiving
                    // the relationship, the new audio and the matches.
                    if (lst.Count > 0)
                        rs.Handler.Handle(rs, data, lst);
                }
            }

            return data;
        }

        /// <summary>
        /// 播放
        /// </summary>
        /// <param name="key"></param>
        /// <param name="onComplete"></param>
        /// <param name="loop"></param>
        public void Play(string key, Action<AudioData> onComplete, bool loop = false)
        {
            Play(key, DefaultPlayMode, onComplete, loop);
        }

        /// <summary>
        /// 播放音频
        /// </summary>
        /// <param name="key">音频的key, 根据audLoader对象的具体实现而定. 如果基于Resources加载, 就是"Resources/"相对路径, 如果AB加载, 就填写AB包内的相对路径</param>
        /// <param name="mode">播放模式</param>
        /// <param name="onComplete">当音频加载失败后会返回AudioData.Empty</param>
        /// <param name="loop">循环标记</param>
        public void Play(string key, AudioPlayMode mode, Action<AudioData> onComplete, bool loop = false)
        {
            AudioPlayOptions opts = new AudioPlayOptions()
            {
                Key = key,
                Loop = loop,
                PlayMode = mode
            };

            Play(opts, onComplete);
        }

        /// <summary>
        /// onComplete receives AudioData.Empty both when the mode rejects the play and when a load
        /// fails.
        /// </summary>
        public void Play(AudioPlayOptions options, Action<AudioData> onComplete)
        {
            // A rejection by mode is reported through onComplete instead of a return value; a null
            // callback is allowed on every path.
            if (!IsAbleToPlay(options))
            {
                if (onComplete != null)
                    onComplete(AudioData.Empty);
                return;
            }

            if (_audLoader.IsAsyncLoader)
            {
                // Unlike Play(options), the placeholder is not handed out here; the callback
                // receives only the final result once the load finishes.
                AudioData data = new AudioData(options.Key, this, null, options.Priority);
                _audLoader.Load(options.Key, c =>
               {
                   // As in the sync path, onComplete gets AudioData.Empty when the load failed
                   // or the play was rejected.
                   data = Play(c, options, data);

                   if (onComplete != null)
                       onComplete(data);
               });
            }
            else
            {
                AudioClip clip = _audLoader.Load(options.Key);
                if (clip == null)
                {
                    Debug.LogError("无法无法从路径:" + options.Key + "加载音频");
                    if (onComplete != null)
                        onComplete(AudioData.Empty);
                    return;
                }

                AudioData data = Play(clip, options, null);

                if (onComplete != null)
                    onComplete(data);
            }
        }

        /// <summary>
        /// 停止使用data.Dispose()方法进行替换
        /// 
        /// 销毁正在播放的音频
        /// </summary>
        public void DisposeAudio(AudioData data)
        {
            // Removing data that is not in the list does nothing, so a placeholder that never
            // started can be passed here as well.
            _auds.Remove(data);
            if (data == CurrentAudio)
                CurrentAudio = null;

            if (data.Source != null)
            {
                // Poolable sources are stripped of clip, data and fade options so a later play
                // starts from a blank source, then returned to the pool, or destroyed when the
                // channel has no pool.
                if (data.IsQualifiedForPooling)
                {
                    AudioSource source = data.Source;
                    source.clip = null;

                    AudioMonitor monitor = source.GetComponent<AudioMonitor>();
                    monitor.Data = null;
                    monitor.FadeOptions = null;

                    if (_pool != null)
                    {
                        _pool.Set(source.gameObject);
                    }
                    else
                    {
                        UnityEngine.Object.Destroy(source.gameObject);
                    }
                }
                else
                {
                    // Sources not fit for pooling go to the pool's DisposeObject, or are destroyed
                    // directly when there is no pool.
                    if (_pool != null)
                    {
                        _pool.DisposeObject(data.Source.gameObject);
                    }
                    else
                    {
                        UnityEngine.Object.DestroyObject(data.Source.gameObject);
                    }
                }
            }

            // The data object itself is released last, after its source has been detached or
            // destroyed.
            data.__DisposeData();
        }

        /// <summary>
        /// 暂停播放
        /// 
        /// 频道一旦进入暂停状态，那么所有的新音频也都会进入暂停状态，直到取消暂停状态为止
        /// </summary>
        public void Pause(bool immediate = false)
        {
            // immediate is passed through to each audio; the flag set after the loop is what the
            // private Play reads for sources created later.
            for (int i = 0; i < _auds.Count; i++)
                _auds[i].Pause(immediate);

            IsPaused = true;
        }

        /// <summary>
        /// 取消暂停
        /// </summary>
        public void UnPause()
        {
            // Clears the flag the private Play reads, so sources created from here on are not
            // paused.
            for (int i = 0; i < _auds.Count; i++)
                _auds[i].UnPause();

            IsPaused = false;
        }

        /// <summary>
        /// 停止播放
        /// </summary>
        /// <remarks>
        /// <para>force为true时会强制停止音频的播放, 否则会等待音频播完再销毁</para>
        /// <para>callComplete音频销毁时是否触发OnPlayComplete事件</para>
        /// </remarks>
        /// <param name="force"></param>
        /// <param name="callComplete"></param>
        public void StopAll(bool force = false, bool callComplete = true)
        {
            // force and callComplete are passed unchanged to each listed audio's Stop.
            for (int i = 0; i < _auds.Count; i++)
                _auds[i].Stop(force, callComplete);
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void Purge()
        {
            // Walks from the end because DisposeAudio removes each entry from _auds, so a removal
            // never shifts an entry not yet visited; the list is then replaced by a new empty one.
            int i = _auds.Count;
            while (i-- > 0)
                DisposeAudio(_auds[i]);

            _auds = new List<AudioData>();
        }

        public void UnloadResources(string name)
        {
            // Unloading works only when the loader implements IAudioUnload; with any other loader
            // these three methods do nothing.
            if (_audLoader is IAudioUnload)
                (_audLoader as IAudioUnload).Unload(name);
        }

        public void UnloadResources(params string[] names)
        {
            if (_audLoader is IAudioUnload)
                (_audLoader as IAudioUnload).Unload(names);
        }

        public void UnloadAllResources()
        {
            if (_audLoader is IAudioUnload)
                (_audLoader as IAudioUnload).UnloadAll();
        }

        /// <summary>
        /// 判断是否可播放
        /// </summary>
        /// <remarks>
        /// <see cref="AudioPlayMode"/>
        /// </remarks>
        private bool IsAbleToPlay(AudioPlayOptions options)
        {
            if (options.PlayMode == AudioPlayMode.Default)
            {
                // Default mode plays only when nothing valid is current.
                return (!IsCurrentAudioValid() || CurrentAudio.IsEmpty);
            }
            else if (options.PlayMode == AudioPlayMode.IgnoreFromSameKey)
            {
                // A different key is required: current "a" blocks another "a" but lets "b"
                // through.
                return (!IsCurrentAudioValid() || CurrentAudio.IsEmpty ||
                        CurrentAudio.Key != options.Key);
            }
            else if (options.PlayMode == AudioPlayMode.Priority)
            {
                // Lower numbers win and ties lose: with a current priority of 5, priority 3 plays
                // while 5 or 7 is rejected.
                return (!IsCurrentAudioValid() || CurrentAudio.IsEmpty ||
                        CurrentAudio.Priority > options.Priority);
            }
            else if (options.PlayMode == AudioPlayMode.Interrupt)
            {
                return true;
            }
            else if (options.PlayMode == AudioPlayMode.Multiple)
            {
                // 检查是否超出播放限制
                if (options.MaxNumAllowed > 0 && _auds.Count(a => a.Key == options.Key) >= options.MaxNumAllowed)
                {
                    // 超出播放限制，判定新覆盖还是禁止新播
                    if (options.MaxNumPlayStrategy == AudioMaxNumPlayStrategy.PreventNewest)
                        return false;

                    // 覆盖最早播放的音频
                    var oldest = _auds.First(a => a.Key == options.Key);
                    // Entries are appended in play order, so the first same-key entry is the
                    // oldest; with MaxNumAllowed 2 and two "hit" audios listed, a third "hit"
                    // disposes the first one and plays.
                    oldest.DisposeAudio();
                    return true;
                }

                // A MaxNumAllowed of 0 or below means no limit for the key.
                return true;
            }
            else if (options.PlayMode == AudioPlayMode.MultipleIgnoreSameKey)
            {
                // Rejects when any listed audio, current or not, has the same key.
                for (int i = 0; i < _auds.Count; i++)
                {
                    if (_auds[i].Key == options.Key)
                        return false;
                }
                return true;
            }

            // Any mode not handled above is rejected.
            return false;
        }

        /// <summary>
        /// 当前播放的音频是否有效
        /// </summary>
        /// <returns></returns>
        private bool IsCurrentAudioValid()
        {
            // Source must also be non-null, so a current audio whose source is gone no longer
            // blocks Default, IgnoreFromSameKey or Priority requests.
            return CurrentAudio != null && !CurrentAudio.IsEmpty && CurrentAudio.Source != null;
        }
    }

    /// <summary>
    /// The ease options are typed object so each can hold either a DOTween Ease or an
    /// AnimationCurve, depending on the constructor used; the private Play hands this object to the
    /// AudioMonitor.
    /// </summary>
    public class AudioFadeOptions
    {
        public AudioFadeOptions()
        {
            // Zero fade times, linear eases and a fade-in target of full volume.
            FadeInTime = 0;
            FadeInOption = Ease.Linear;
            FadeInVolume = 1;
            FadeOutTime = 0;
            FadeOutOption = Ease.Linear;
        }

        public AudioFadeOptions(float inTime, float outTime = 0, float fadeInVolume = 1)
        {
            // This overload sets no ease, so FadeInOption and FadeOutOption stay null.
            FadeInTime = inTime;
            FadeOutTime = outTime;
            FadeInVolume = fadeInVolume;
        }

        public AudioFadeOptions(float inTime, Ease inEase, float fadeInVolume, float outTime = 0, Ease? outEase = null)
        {
            FadeInTime = inTime;
            FadeInOption = inEase;
            FadeOutTime = outTime;
            // Without outEase the fade-out option stays null rather than linear; the curve
            // overload below treats a null outCurve the same way.
            if (outEase.HasValue)
                FadeOutOption = outEase.Value;

            FadeInVolume = fadeInVolume;
        }

        public AudioFadeOptions(float inTime, AnimationCurve inCurve, float fadeInVolume, float outTime = 0, AnimationCurve outCurve = null)
        {
            FadeInTime = inTime;
            FadeInOption = inCurve;
            FadeOutTime = outTime;
            if (outCurve != null)
                FadeOutOption = outCurve;

            FadeInVolume = fadeInVolume;
        }

        public float FadeInTime { get; private set; }
        public object FadeInOption { get; private set; }
        public float FadeInVolume { get; private set; }
        public float FadeOutTime { get; private set; }
        public object FadeOutOption { get; private set; }
    }
}
