// Stand-in for the share SDK bridge (Talmenix.Product.SocialUniApi): no share app is installed on this machine,
// so a share is recorded and its callback answers failure (-1).
using System;
using Talmenix.Uno.UniApi.DataConvert;

namespace Talmenix.Product
{
    public static class SocialUniApi
    {
        public static void DirectShare(UniApiSocialPlatform platform, string title, string content, string imagePath)
        {
            DirectShare(platform, title, content, imagePath, null, null);
        }

        public static void DirectShare(UniApiSocialPlatform platform, string title, string content, string imagePath, string url)
        {
            DirectShare(platform, title, content, imagePath, url, null);
        }

        public static void DirectShare(UniApiSocialPlatform platform, string title, string content, string imagePath, string url, Action<UniApiSocialPlatform, int, string> shareCallback)
        {
            ProductCalls.Record("Social.DirectShare", platform, title, content, imagePath, url);
            shareCallback?.Invoke(platform, -1, "share app not installed");
        }
    }
}
