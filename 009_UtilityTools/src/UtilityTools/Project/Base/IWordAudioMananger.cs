using Talmenix.Uno;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Both methods return the AudioData of the clip they play so the caller can keep hold of it.
    /// </summary>
    public interface IWordAudioMananger
    {
        /// <summary>
        /// 播放笔画音效
        /// </summary>
        /// <param name="stroke"></param>
        /// <returns></returns>
        AudioData PlayStrokeVoice(string stroke);

        /// <summary>
        /// 播放一组词
        /// </summary>
        /// <param name="word"></param>
        /// <param name="wordGroup"></param>
        /// <returns></returns>
        AudioData PlayWordGroupVoice(string word, string wordGroup);


    }
}
