namespace Talmenix.Uno.AssetBundleManager
{
    /// <summary>
    /// Download prompts DownloadSoundManager plays: no network, downloading, not enough space.
    /// </summary>
    public enum DownSoundType
    {
        NULL,
        无网络,
        正在下载,
        空间不足
    }

    /// <summary>
    /// Gives DownloadSoundManager the app language, which names its prompt folder; the
    /// AssetBundleManager sets one when it wakes.
    /// </summary>
    public class LanguageHelper
    {
        public string GetLanguage()
        {
            return LazyEasyAccess<BasicEntry>.Ins.GetLanguage();
        }
    }

    /// <summary>
    /// Names the file of the first packed language when a language-split bundle is missing for
    /// the chosen language (see GoogleBundleExtension.Helper).
    /// </summary>
    public interface IGoogleBundleExtensionHelper
    {
        string GetFirstLangPath(string path);
    }
}
