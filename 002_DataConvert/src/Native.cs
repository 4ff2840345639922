/*
 * Reaches device and file functions on one target type. Each method sets its own gating: always
 * call, call on Android and iOS, on Android only, or on iOS only. Skipped calls return the type's
 * default (false, 0 or null), which callers cannot tell from a real result of the same value. The
 * two OpenProtocol calls always run and differ only in how they cast the result. The file calls
 * exchange paths as strings and content as byte arrays.
 */
using System;
using UnityEngine;
using static UniApi;

public static partial class UNI
{
    /// <summary>
    /// Device functions forwarded to Talmenix.Product.NativeUniApi in Assembly-CSharp. Gating
    /// differs per method: some always call, some run on Android and iOS, and several run only on
    /// iOS. Skipped calls return false, 0 or null.
    /// </summary>
    public static class Native
    {
        public static Talmenix.Uno.BBJsonObject OpenProtocolForData(string url,object keyValueObject = null)
        {
            // The optional keyValueObject is always placed in the argument array, even when left
            // at null. The type array {string, object} therefore always describes the
            // two-parameter target.
            return (Talmenix.Uno.BBJsonObject)ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.NativeUniApi",
                    "OpenProtocolForData",
                    new object[] { url, keyValueObject },
                    new System.Type[] { typeof(string), typeof(object) }
                    );
        }
        public static bool OpenProtocolForSuccess(string url, object keyValueObject = null)
        {
            // Same call shape as OpenProtocolForData, but the result is unboxed with (bool). A
            // null result throws NullReferenceException here, where the data form would return
            // null.
            return (bool)ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.NativeUniApi",
                    "OpenProtocolForSuccess",
                    new object[] { url, keyValueObject },
                    new System.Type[] { typeof(string), typeof(object) }
                    );
        }
        public static void ShowAppStore(string id, string appkey)
        {
            // Only Android runs this two-argument form, and the one-argument ShowAppStore further
            // down runs only on iOS. Each platform thus has its own overload.
            if (IsPlatform(Platform.Android))
            {
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.NativeUniApi",
                        "ShowAppStore",
                        new object[] { id, appkey },
                        new System.Type[] { typeof(string), typeof(string) }
                        );
            }
        }

        /// <summary>
        /// Both IsInstalled branches send the same appkey, the same parameter name the two
        /// ShowAppStore forms use.
        /// </summary>
        public static bool IsInstalled(string appkey)
        {
            if (IsPlatform(Platform.Android))
            {
                // Unboxed with (bool) on both platforms. The false below covers only the skipped
                // case.
                return (bool)ReflectInvoke(
                       "Assembly-CSharp",
                       "Talmenix.Product.NativeUniApi",
                       "IsInstalled",
                       new object[] { appkey },
                       new System.Type[] { typeof(string) }
                       );
            }
            else if(IsPlatform(Platform.iOS))
            {
                return (bool)ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.NativeUniApi", 
                        "IsInstalled",
                        new object[] { appkey },
                        new System.Type[] { typeof(string) }
                        );
            }

            return false;
            
        }
        public static void ShowToast(string message)
        {
            // The message passes through unchanged, and a null is still placed in the argument
            // array.
            if (IsPlatform(Platform.Android))
            {
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.NativeUniApi",
                        "ShowToast",
                        new object[] { message },
                        new System.Type[] { typeof(string) }
                        );
            }
            else if(IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.NativeUniApi", 
                        "ShowToast",
                        new object[] { message },
                        new System.Type[] { typeof(string) }
                        );
            }
        }

        public static int GetFreeDiskSpaceInMB()
        {
            if (IsPlatform(Platform.Android))
            {
                // (int) unboxing needs a boxed int exactly, so a boxed long result would throw
                // InvalidCastException.
                return (int)ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.NativeUniApi",
                        "GetFreeDiskSpaceInMB",
                        null,
                        null
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                return (int)ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.NativeUniApi", 
                        "GetFreeDiskSpaceInMB",
                        null,
                        null
                        );
            }

            // A skipped platform reports 0, which a caller comparing free space against a need
            // reads as no space at all.
            return 0;
        }
        public static int GetTotoalDiskSpaceInMB()
        {
            // Same as GetFreeDiskSpaceInMB under the GetTotoalDiskSpaceInMB name string, with the
            // same 0 fallback.
            if (IsPlatform(Platform.Android))
            {
                return (int)ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.NativeUniApi",
                        "GetTotoalDiskSpaceInMB",
                        null,
                        null
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                return (int)ReflectInvoke( 
                        "Assembly-CSharp",
                        "Talmenix.Product.NativeUniApi", 
                        "GetTotoalDiskSpaceInMB",
                        null,
                        null
                        );
            }

            return 0;
        }

        public static void JoinQQGroup()
        {
            // Parameterless, gated on Android and iOS, and returns nothing, so a skip is silent.
            if (IsPlatform(Platform.Android))
            {
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.NativeUniApi",
                        "JoinQQGroup",
                        null,
                        null
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.NativeUniApi", 
                        "JoinQQGroup",
                        null,
                        null
                        );
            }
        }
        public static string GetBasicConfig(string key)
        {
            if (IsPlatform(Platform.Android))
            {
                // The key goes through unchanged, and the (string) cast passes a null result
                // through. On other platforms null is returned directly.
                return (string)ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.NativeUniApi",
                        "GetBasicConfig",
                        new object[] { key },
                        new System.Type[] { typeof(string) }
                        );
            }
            else if(IsPlatform(Platform.iOS))
            {
                return (string)ReflectInvoke(
                       "Assembly-CSharp",
                       "Talmenix.Product.NativeUniApi",
                       "GetBasicConfig",
                       new object[] { key },
                       new System.Type[] { typeof(string) }
                       );
            }

            return null;
        }

        //播放MV
        public static void PlayMv()
        {
            // Not gated, so it is called on every platform, unlike most methods around it.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.NativeUniApi",
                   "PlayMv",
                   null,
                   null
                   );
        }

        //for ios only
        public static void ShowAppStore(string appKey)
        {
            // Binds on one string argument, while ShowAppStore(id, appkey) takes two. The argument
            // count picks the wrapper, and each wrapper then checks its own platform.
            if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.NativeUniApi", 
                        "ShowAppStore",
                        new object[] { appKey },
                        new System.Type[] { typeof(string) }
                        );
            }
        }
        public static bool HasSDCardPermission()
        {
            if (IsPlatform(Platform.iOS))
            {
               // Only iOS asks the target. On Android and elsewhere this returns false.
               return (bool)ReflectInvoke(
                       "Assembly-CSharp",
                       "Talmenix.Product.NativeUniApi",
                       "HasSDCardPermission",
                       null,
                       null
                       );
            }

            return false;
        }
        public static string GetTalmenixFolderPath()
        {
            if (IsPlatform(Platform.iOS))
            {
                // This path getter and GetSDCardPath return null on platforms other than iOS, the
                // same value a null result from the target gives.
                return (string)ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.NativeUniApi",
                        "GetTalmenixFolderPath",
                        null,
                        null
                        );
            }

            return null;
        }
        public static string GetSDCardPath()
        {
            if (IsPlatform(Platform.iOS))
            {
                return (string)ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.NativeUniApi",
                        "GetSDCardPath",
                        null,
                        null
                        );
            }

            return null;
        }
        public static byte[] ReadFromAssets(string path)
        {
            if (IsPlatform(Platform.iOS))
            {
                // (byte[]) is a reference cast, so a null result passes through, and null is also
                // returned on platforms other than iOS.
                return (byte[])ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.NativeUniApi",
                        "ReadFromAssets",
                        new object[] { path },
                        new System.Type[] { typeof(string) }
                        );
            }

            return null;
        }
        public static bool IsFileExistsInAppDir(string path)
        {
            if (IsPlatform(Platform.iOS))
            {
                // Returns false on every platform but iOS, so a false here does not by itself mean
                // the file is absent.
                return (bool)ReflectInvoke(
                       "Assembly-CSharp",
                       "Talmenix.Product.NativeUniApi",
                       "IsFileExistsInAppDir",
                       new object[] { path },
                       new System.Type[] { typeof(string) }
                       );
            }

            return false;
        }
        public static byte[] ReadFileFromAppDir(string path)
        {
            if (IsPlatform(Platform.iOS))
            {
                // The path is passed as given, with no check here. On platforms other than iOS the
                // result is null.
                return (byte[])ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.NativeUniApi",
                        "ReadFileFromAppDir",
                        new object[] { path },
                        new System.Type[] { typeof(string) }
                        );
            }

            return null;
        }
        public static void WriteFileToAppDir(string path, byte[] bytes)
        {
            if (IsPlatform(Platform.iOS))
            {
                // Arguments line up as {path, bytes} with types {string, byte[]}. The call is
                // skipped off iOS with no return value, so a write elsewhere is dropped without
                // notice.
                ReflectInvoke( 
                        "Assembly-CSharp",
                        "Talmenix.Product.NativeUniApi",
                        "WriteFileToAppDir",
                        new object[] { path, bytes },
                        new System.Type[] { typeof(string), typeof(byte[]) }
                        );
            }
        }
        //for ios only
        public static void OpenSettings()
        { 
            if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp",
                        "Talmenix.Product.NativeUniApi",
                        "OpenSettings",
                        null,
                        null
                        );
            }
        }
    }
}
