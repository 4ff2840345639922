// Stand-in for the ads SDK bridge (Talmenix.Product.AdsUniApi): keeps the banner shown or hidden; a reward video
// or interstitial "plays" at once and closes, and the reward is not granted unless a test sets RewardGranted.
using UnityEngine.Events;

namespace Talmenix.Product
{
    public static class AdsUniApi
    {
        public static bool RewardGranted;
        static bool bannerShown;

        public static void BannerADShow() { ProductCalls.Record("Ads.BannerADShow"); bannerShown = true; }
        public static void BannerADHide() { ProductCalls.Record("Ads.BannerADHide"); bannerShown = false; }
        public static bool BannerADIsShown() { return bannerShown; }

        public static bool RewardVideoEnabled() { return true; }
        public static bool RewardVideoLoaded(string sceneID) { return true; }

        public static void RewardVideoShow(string sceneID, UnityAction<bool> rewardCallback, UnityAction closeCallback)
        {
            RewardVideoShow(sceneID, rewardCallback, closeCallback, false, false);
        }

        public static void RewardVideoShow(string sceneID, UnityAction<bool> rewardCallback, UnityAction closeCallback, bool openNetworkValidation, bool openTrafficValidation)
        {
            ProductCalls.Record("Ads.RewardVideoShow", sceneID, openNetworkValidation, openTrafficValidation);
            rewardCallback?.Invoke(RewardGranted);
            closeCallback?.Invoke();
        }

        public static void RewardVideoReportAllow(string sceneID) { ProductCalls.Record("Ads.RewardVideoReportAllow", sceneID); }
        public static void RewardVideoReportReject(string sceneID) { ProductCalls.Record("Ads.RewardVideoReportReject", sceneID); }
        public static void InsertVideoShow() { ProductCalls.Record("Ads.InsertVideoShow"); }
        public static void InsertADShow() { ProductCalls.Record("Ads.InsertADShow"); }
    }
}
