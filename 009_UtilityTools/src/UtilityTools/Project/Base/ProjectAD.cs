/*
 * Puts banner ads behind an on/off switch that starts on. Show displays the banner only while the
 * switch is open. Close hides the banner and blocks later Show calls until Open is called.
 */
using static UNI;

namespace UtilityTools.Project.Base
{
    public class ProjectAD
    {

        private static bool _isOpen = true;
        public static void Show()
        {
            if (_isOpen)
            {
                Ads.BannerADShow();
            }
        }

        public static void Hide()
        {
            Ads.BannerADHide();
        }

        public static void Open()
        {
            _isOpen = true;
            Show();
        }

        public static void Close()
        {
            _isOpen = false;
            Hide();
        }
    }
}
