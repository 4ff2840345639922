/*
 * Scene singleton holding the clips that PlaySceneVoice, PlaySceneSound and PlaySceneBGM search by
 * exact name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// 保存场景中所有音频的文件
    /// </summary>
    public class SceneAudioManager : MonoSingleton<SceneAudioManager>
    {
        public List<AudioClip> AudioClips;
    }
}
