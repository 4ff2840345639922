/*
 * Routes verification prompts, login state and game data sync to one target type. The verification
 * calls run on Android and iOS, while the login and data calls run only on iOS. Every data method
 * is void, so results come back through the success, failure and data callbacks. When a call is
 * skipped, its callbacks are never handed to the target, so none of them fire.
 */
using System;
using UnityEngine;
using static UniApi;

public static partial class UNI
{
    /// <summary>
    /// Parent verification, login and game data upload and fetch, through
    /// Talmenix.Product.GameCenterUniApi in Assembly-CSharp.
    /// </summary>
    public static class GameCenter
    {
        // 显示验证码界面
        public static void VerifyShow(Action onComplete, Action onCancel)
        {
            // Both delegates travel as references typed Action, so a null onCancel is still passed
            // as an argument.
            if (IsPlatform(Platform.Android))
            {
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.GameCenterUniApi",
                        "VerifyShow",
                        new object[] { onComplete, onCancel },
                        new System.Type[] { typeof(Action), typeof(Action) }
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.GameCenterUniApi", 
                        "VerifyShow", 
                        new object[] { onComplete, onCancel },
                        new System.Type[] { typeof(Action), typeof(Action) }
                        );
            }
        }
        //显示看过类型的验证码界
        public static void VerifyShow(Talmenix.Uno.UniApi.DataConvert.ParentCenterVerifyType type, Action onComplete, Action onCancel)
        {
            if (IsPlatform(Platform.Android))
            {
                // The enum value is boxed into the argument array and its type listed first. This
                // overload therefore differs from the two-delegate one in both length and leading
                // type.
                ReflectInvoke(
                        "Assembly-CSharp", 
                        "Talmenix.Product.GameCenterUniApi", 
                        "VerifyShow",
                        new object[] { type,onComplete, onCancel },
                        new System.Type[] { typeof(Talmenix.Uno.UniApi.DataConvert.ParentCenterVerifyType),typeof(Action), typeof(Action) }
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.GameCenterUniApi",
                        "VerifyShow",
                        new object[] { type, onComplete, onCancel },
                        new System.Type[] { typeof(Talmenix.Uno.UniApi.DataConvert.ParentCenterVerifyType), typeof(Action), typeof(Action) }
                        );
            }
        }
        //是否启动了验证界面
        public static bool VerifyIsShown()
        {
            if (IsPlatform(Platform.Android))
            {
                // (bool) unboxing throws on a null result. The false below only covers platforms
                // that are skipped.
                return (bool)ReflectInvoke(
                        "Assembly-CSharp", 
                        "Talmenix.Product.GameCenterUniApi", 
                        "VerifyIsShown", 
                        null,
                        null
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                return (bool)ReflectInvoke( 
                        "Assembly-CSharp",
                        "Talmenix.Product.GameCenterUniApi", 
                        "VerifyIsShown",
                        null,
                        null
                        );
            }

            return false;
        }
        //检查是否登陆
        public static bool IsLogin()
        {
            // Only iOS asks the target. On Android this always returns false, as on any other
            // platform.
            if (IsPlatform(Platform.iOS))
            {
                return (bool)ReflectInvoke( 
                        "Assembly-CSharp",
                        "Talmenix.Product.GameCenterUniApi",
                        "IsLogin",
                        null,
                        null
                        );
            }

            return false;
        }
        //刷新登陆状态
        public static void FefreshLoginStat()
        {
            if (IsPlatform(Platform.iOS))
            {
                // Skipped on every platform but iOS. Nothing is returned, so callers cannot tell a
                // skip from a refresh.
                ReflectInvoke( 
                        "Assembly-CSharp",
                        "Talmenix.Product.GameCenterUniApi", 
                        "FefreshLoginStat",
                        null,
                        null
                        );
            }
        }


        // 上传游戏数据
        public static void UploadGameData<T>(T data, Action onSuccess, Action<String> onFailed)
        {
            if (IsPlatform(Platform.iOS))
            {
                // typeof(T) appears in both arrays: UploadGameData(5, ok, fail) infers T = int and
                // sends {int, Action, Action<String>} with {int}. T is the static type of the
                // argument, so an object held in a base-typed variable is described by the base
                // type.
                ReflectInvoke( 
                        "Assembly-CSharp",
                        "Talmenix.Product.GameCenterUniApi", 
                        "UploadGameData",
                        new object[] { data, onSuccess, onFailed },
                        new System.Type[] { typeof(T), typeof(Action), typeof(Action<String>) },
                        new System.Type[] { typeof(T) }
                        );
            }

        }

        // 上传游戏二进制数据
        public static void UploadGameDataBinary(Byte[] data, Action onSuccess, Action<String> onFailed)
        {
            if (IsPlatform(Platform.iOS))
            {
                // The binary form needs no type-argument array, since its data type is fixed as
                // byte[].
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.GameCenterUniApi",
                        "UploadGameDataBinary",
                        new object[] { data, onSuccess, onFailed },
                        new System.Type[] {typeof(Byte[]), typeof(Action), typeof(Action<String>) }
                        );
            }
        }

        // 获取游戏数据
        public static void FetchGameData<T>(Action<T> onData, Action<String> onFailed)
        {
            if (IsPlatform(Platform.iOS))
            {
                // T appears only inside Action<T>, so an implicitly typed lambda cannot supply it.
                // Callers write FetchGameData<SomeType>(d => ..., e => ...) with the type named.
                ReflectInvoke( 
                        "Assembly-CSharp",
                        "Talmenix.Product.GameCenterUniApi", 
                        "FetchGameData", 
                        new object[] { onData, onFailed },
                        new System.Type[] { typeof(Action<T>), typeof(Action<String>) },
                        new System.Type[] { typeof(T) }
                        );
            }

        }

        // 获取游戏二进制数据
        public static void FetchGameDataBinary(Action<Byte[]> onData, Action<String> onFailed)
        {
            if (IsPlatform(Platform.iOS))
            {
                // Like UploadGameDataBinary, this needs no type-argument array, since the data
                // type is fixed as byte[].
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.GameCenterUniApi",
                        "FetchGameDataBinary",
                        new object[] { onData, onFailed },
                        new System.Type[] { typeof(Action<Byte[]>), typeof(Action<String>) }
                        );
            }
        }
    }
}
