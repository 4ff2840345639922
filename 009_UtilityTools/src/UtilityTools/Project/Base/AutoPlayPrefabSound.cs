/*
 * Plays AudioClip through the AudioManager singleton once: in Awake when OnEnablePlay is false, or
 * on every enable when it is true.
 */
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class AutoPlayPrefabSound : MonoBehaviour
    {
        public AudioClip AudioClip;
        public bool OnEnablePlay;

        void Awake()
        {
            if (!OnEnablePlay)
            {
                MonoSingleton<AudioManager>.Ins.PlaySound(AudioClip);
            }
        }

        void OnEnable()
        {
            if (OnEnablePlay)
            {
                MonoSingleton<AudioManager>.Ins.PlaySound(AudioClip);
            }
        }
    }
}
