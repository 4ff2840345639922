using System;
using Talmenix.Uno;
using UtilityTools;
using UtilityTools.Project.Base;
using Object = UnityEngine.Object;

namespace MathStartNum
{
    /// <summary>
    /// Plays spoken number clips whose file names are built from the number.
    /// </summary>
    public class AudioUtility: LazyNoMonoSingleton<AudioUtility>
    {

        public void PlayNumberVoice(int number,AudioPlayMode audioPlayMode = AudioPlayMode.Once,UnityEngine.Events.UnityAction completeAction = null)
        {
            string numberStr = number.ToString();
            // Single digits are zero-padded to two characters, e.g. 7 becomes "07" while 42 stays
            // "42".
            if (number < 10)
            {
                numberStr = "0" + number;
            } 
            
            // 100 keeps its three digits (vSZBB9100); the others are padded to vSZBB90NN below.
            if(number == 100)
            {
                numberStr = number.ToString();
            }
            
            string numberVoice = AudioKeys.VHP + "vSZBB9" + numberStr.PadLeft(3, '0') + ".mp3";
            AudioData playAudioData = AudioManager.Ins.PlayVoice(numberVoice,audioPlayMode);
            // When no clip plays (null for a missing clip, Empty for a rejected play), the callback
            // still runs at once so callers waiting on it are never left hanging.
            if(playAudioData != null && !playAudioData.IsEmpty)
            {
                playAudioData.Complete.AddListener(() =>
                {
                    completeAction?.Invoke();
                });
            }
            else
            {
                completeAction?.Invoke();
            }
        }
        
    }
}
