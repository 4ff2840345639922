/*
 * Polls its AudioSource every frame and destroys the whole GameObject as soon as that source is
 * not playing.
 */
using UnityEngine;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// 临时的音频挂载脚本，负责监听点击到close时候移除组件
    /// </summary>
    public class ClickSoundListener : MonoBehaviour
    {
        private AudioSource _audioSource;
        void Start()
        {
            _audioSource = GetComponent<AudioSource>();
        }

        void Update()
        {
            if (!_audioSource.isPlaying)
            {
                Destroy(gameObject);
            }
        }
    }
}
