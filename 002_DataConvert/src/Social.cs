/*
 * Shares content to a chosen social platform through one target type. The three DirectShare
 * overloads each add one trailing parameter: first a URL, then a result callback.
 */
using System;
using UnityEngine;
using static UniApi;

public static partial class UNI
{
    /// <summary>
    /// Sharing through Talmenix.Product.SocialUniApi in Assembly-CSharp, with no platform check.
    /// </summary>
    public static class Social
    {
        public static void DirectShare(
            Talmenix.Uno.UniApi.DataConvert.UniApiSocialPlatform platform,
            string title,
            string content,
            string imagePath
            )
        {
            // The platform enum is boxed and listed first by its own type. The three strings after
            // it could be swapped without the type array noticing.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.SocialUniApi",
                   "DirectShare",
                   new object[] { platform , title,content,imagePath },
                   new System.Type[] {
                       typeof(Talmenix.Uno.UniApi.DataConvert.UniApiSocialPlatform),
                       typeof(string),
                       typeof(string),
                       typeof(string)
                   }
                   );
        }

        public static void DirectShare(
            Talmenix.Uno.UniApi.DataConvert.UniApiSocialPlatform platform,
            string title,
            string content,
            string imagePath,
            string url
            )
        {
            // Five entries, with the url as the last string, so the arrays read {platform, title,
            // content, imagePath, url} and {enum, string, string, string, string}.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.SocialUniApi",
                   "DirectShare",
                   new object[] { platform, title, content, imagePath ,url},
                   new System.Type[] {
                       typeof(Talmenix.Uno.UniApi.DataConvert.UniApiSocialPlatform),
                       typeof(string),
                       typeof(string),
                       typeof(string),
                       typeof(string)
                   }
                   );
        }

        /// <summary>
        /// Only this overload hands over a callback, so the two shorter forms give the caller no
        /// share result.
        /// </summary>
        public static void DirectShare(
            Talmenix.Uno.UniApi.DataConvert.UniApiSocialPlatform platform,
            string title,
            string content,
            string imagePath,
            string url,
            Action<
            Talmenix.Uno.UniApi.DataConvert.UniApiSocialPlatform, 
            int, 
            string> shareCallback)
        {
            // The type array entry spells out all three type arguments,
            // Action<UniApiSocialPlatform, int, string>, to describe the callback parameter. A
            // null callback still goes through as an argument.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.SocialUniApi",
                   "DirectShare",
                   new object[] { platform, title, content, imagePath, url, shareCallback },
                   new System.Type[] {
                       typeof(Talmenix.Uno.UniApi.DataConvert.UniApiSocialPlatform),
                       typeof(string),
                       typeof(string),
                       typeof(string),
                       typeof(string),
                       typeof(Action<
                           Talmenix.Uno.UniApi.DataConvert.UniApiSocialPlatform, 
                           int,
                           string>)
                   }
                   );
        }

    }
}
