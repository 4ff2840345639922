/*
 * Plays localized download prompts (no network, downloading, not enough space) through one
 * AudioSource added in Awake. PlaySound lazily loads the three clips from Resources under a folder
 * named by LanguageHelper.GetLanguage(), picks one by DownSoundType, and avoids restarting a
 * prompt of the same type that is still audible. The static LanguageHelper must be assigned before
 * the first PlaySound.
 */
using Talmenix.Uno.AssetBundleManager;
using UnityEngine;

namespace Talmenix.Uno.AssetBundleManager
{
    /// <summary>
    /// 声音管理器
    /// </summary>
    public class DownloadSoundManager : LazyMonoSingleton<DownloadSoundManager>
    {
        private AudioSource _soundSource;
        private AudioClip _noWifizh;
        private AudioClip _downingzh;
        private AudioClip _unenoughzh;
        private DownSoundType _currentType;

        public static LanguageHelper LanguageHelper;

        private void Awake()
        {
            base.Awake();
            // NULL as the starting type means the first real prompt never matches it and always
            // plays.
            _currentType = DownSoundType.NULL;
            _soundSource = this.gameObject.AddComponent<AudioSource>();
        }

        public void PlaySound(DownSoundType downSoundType)
        {
            // For example, if GetLanguage returns "en", the clips are DownloadTipSound/en/nowifi,
            // DownloadTipSound/en/downing and DownloadTipSound/en/unenough.
            string path = "DownloadTipSound/" + LanguageHelper.GetLanguage();
            // Each clip loads only while its field is null, so clips loaded once are kept even if
            // the language later changes.
            if (_noWifizh == null)
            {
                _noWifizh = Resources.Load<AudioClip>(path + "/nowifi");
            }
            if (_downingzh == null)
            {
                _downingzh = Resources.Load<AudioClip>(path + "/downing");
            }
            if (_unenoughzh == null)
            {
                _unenoughzh = Resources.Load<AudioClip>(path + "/unenough");
            }

            switch (downSoundType)
            {
                case DownSoundType.无网络:
                    _soundSource.clip = _noWifizh;
                    break;
                case DownSoundType.正在下载:
                    _soundSource.clip = _downingzh;
                    break;
                case DownSoundType.空间不足:
                    _soundSource.clip = _unenoughzh;
                    break;
                // Any other value, such as NULL, leaves the previous clip on the source, so Play
                // below replays whatever was assigned last.
                default:
                    break;
            }

            // If the same type is still playing, return without restarting; a different type
            // always falls through to Play.
            if (_currentType == downSoundType && this.IsPlaying())
            {
                return;
            }
            _currentType = downSoundType;
            _soundSource.Play();
        }

        public bool IsPlaying()
        {
            return _soundSource.isPlaying;
        }

        public void StopPlay()
        {
            _soundSource.Stop();
        }
    }
}
