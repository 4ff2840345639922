/*
 * Exposes the ad operations of one target type in Assembly-CSharp as static methods. Each method
 * hands ReflectInvoke the assembly name, the type name and the method name as strings, plus an
 * argument array and a parameter-type array of the same length. Nothing is cached or stored
 * between calls, so every method reaches the target afresh. The reward-video methods take the
 * scene ID as a plain string and pass it on unchanged, with no null or empty check. When
 * IsPlatform reports neither Android nor iOS, they return false or do nothing. Because the names
 * are strings, renaming a target method fails only at run time, not at compile time.
 */
using System;
using UnityEngine;
using static UniApi;
 
public static partial class UNI
{
    /// <summary>
    /// Ad calls forwarded to Talmenix.Product.AdsUniApi in Assembly-CSharp. Banner calls are not
    /// gated, while the reward and interstitial calls run only on Android or iOS.
    /// </summary>
    public static class Ads
    {
        /// <summary>
        /// Both arrays are null, the form this file uses for a parameterless target method. No
        /// platform check wraps it, so the call is made wherever the code runs.
        /// </summary>
        public static void BannerADShow()
        {

            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.AdsUniApi",
                   "BannerADShow",
                   null,
                   null
                   );
        }
        /// <summary>
        /// Shares the banner pattern with BannerADShow, and the two differ only in the method name
        /// string. A typo there reaches the wrong target method or none, rather than failing to
        /// compile.
        /// </summary>
        public static void BannerADHide()
        {

            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.AdsUniApi",
                   "BannerADHide",
                   null,
                   null
                   );
        }
        public static bool BannerADIsShown()
        {
            // The result is unboxed with (bool). A null result throws NullReferenceException, and
            // a boxed value of another type throws InvalidCastException. Unlike the reward checks,
            // there is no false fallback for other platforms.
            return (bool)ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.AdsUniApi",
                   "BannerADIsShown",
                   null,
                   null
                   );
        }

        //激励视频广告,广告是否可用
        public static bool RewardVideoEnabled()
        {
            // The Android and iOS branches build identical calls, so the split only decides
            // whether a call is made at all. A further platform would need its own branch, or it
            // drops through to false.
            if (IsPlatform(Platform.Android))
            {

                return (bool)ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.AdsUniApi",
                        "RewardVideoEnabled",
                        null,
                        null
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                return (bool)ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.AdsUniApi", 
                        "RewardVideoEnabled",
                        null, 
                        null 
                        );
            }

            // Every platform other than Android and iOS lands here, so callers there see reward
            // video as unavailable instead of getting an error.
            return false;
        }

        //激励视频广告,单个场景,广告是否可用
        public static bool RewardVideoLoaded(string sceneID)
        {
            if (IsPlatform(Platform.Android))
            {
                // The single-entry type array {typeof(string)} describes the one string parameter.
                // It must stay in step with the argument array if a parameter is ever added.
                return (bool)ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.AdsUniApi",
                        "RewardVideoLoaded",
                        new object[] { sceneID },
                        new System.Type[] { typeof(string) }
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                return (bool)ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.AdsUniApi", 
                        "RewardVideoLoaded", 
                        new object[] { sceneID },
                        new System.Type[] { typeof(string) }
                        );
            }

            return false;
        }

        //激励视频广告,单个场景,广告展示
        public static void RewardVideoShow(string sceneID,UnityEngine.Events.UnityAction<bool> rewardCallback,UnityEngine.Events.UnityAction closeCallback)
        {
            // The two callbacks are passed as delegate references and typed by their declared
            // UnityAction types. A null callback still goes through, and the type array still
            // describes the three-parameter overload. Whether and when the callbacks run is
            // decided by the target.
            if (IsPlatform(Platform.Android))
            {
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.AdsUniApi",
                        "RewardVideoShow",
                        new object[] { sceneID, rewardCallback, closeCallback },
                        new System.Type[] { typeof(string), typeof(UnityEngine.Events.UnityAction<bool>), typeof(UnityEngine.Events.UnityAction) }
                        );
            }
            else if(IsPlatform(Platform.iOS))
            {
                ReflectInvoke(
                        "Assembly-CSharp", 
                        "Talmenix.Product.AdsUniApi", 
                        "RewardVideoShow",
                        new object[] { sceneID, rewardCallback, closeCallback },
                        new System.Type[] { typeof(string), typeof(UnityEngine.Events.UnityAction<bool>), typeof(UnityEngine.Events.UnityAction)}
                        );
            }
        }





        //激励视频广告,单个场景,广告展示
        public static void RewardVideoShow(string sceneID, UnityEngine.Events.UnityAction<bool> rewardCallback, UnityEngine.Events.UnityAction closeCallback, bool openNetworkValidation, bool openTrafficValidation)
        {
            if (IsPlatform(Platform.Android))
            {
                // This overload differs from the three-argument one only by the two trailing
                // bools. They are boxed into the argument array and listed as two typeof(bool)
                // entries. The five entries of each array line up by position, so index 3 holds
                // openNetworkValidation and index 4 holds openTrafficValidation.
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.AdsUniApi",
                        "RewardVideoShow",
                        new object[] { sceneID, rewardCallback, closeCallback, openNetworkValidation, openTrafficValidation },
                        new System.Type[] { typeof(string), typeof(UnityEngine.Events.UnityAction<bool>), typeof(UnityEngine.Events.UnityAction), typeof(bool), typeof(bool) }
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.AdsUniApi",
                        "RewardVideoShow",
                        new object[] { sceneID, rewardCallback, closeCallback, openNetworkValidation, openTrafficValidation },
                        new System.Type[] { typeof(string), typeof(UnityEngine.Events.UnityAction<bool>), typeof(UnityEngine.Events.UnityAction), typeof(bool), typeof(bool) }
                        );
            }
        }


        //激励视频广告,广告表示用户是否看完视频
        public static void RewardVideoReportAllow(string sceneID)
        {
            if (IsPlatform(Platform.Android))
            {
                // Allow and reject send the same single scene-ID argument, so the two outcomes are
                // told apart only by the method name string.
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.AdsUniApi",
                        "RewardVideoReportAllow",
                        new object[] { sceneID },
                        new System.Type[] { typeof(string) }
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.AdsUniApi", 
                        "RewardVideoReportAllow", 
                        new object[] { sceneID }, 
                        new System.Type[] { typeof(string) }
                        );
            }
        }

        //激励视频广告,广告表示用户未看完视频
        public static void RewardVideoReportReject(string sceneID)
        {
            if (IsPlatform(Platform.Android))
            {
                // Mirrors RewardVideoReportAllow under the other method name. Nothing here stops
                // both from being called for one scene.
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.AdsUniApi",
                        "RewardVideoReportReject",
                        new object[] { sceneID },
                        new System.Type[] { typeof(string) }
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.AdsUniApi", 
                        "RewardVideoReportReject", 
                        new object[] { sceneID }, 
                        new System.Type[] { typeof(string) }
                        );
            }
        }

        /*
		 * 插屏广告
		 */
        public static void InsertVideoShow()
        {
            if (IsPlatform(Platform.Android))
            {
                // A parameterless call gated like the reward methods, unlike the banner calls
                // above, which run everywhere.
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.AdsUniApi",
                        "InsertVideoShow",
                        null,
                        null
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.AdsUniApi", 
                        "InsertVideoShow", 
                        null,
                        null
                        );
            }
        }

        /*
		 * 插屏BANNER广告
		 */
        public static void InsertADShow()
        {
            // There is no Android branch, so on Android, as on every platform other than iOS, this
            // returns without calling anything.
            if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.AdsUniApi",
                        "InsertADShow",
                        null,
                        null
                        );
            }
        }
    }
}
