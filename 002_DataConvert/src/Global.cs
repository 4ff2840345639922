/*
 * Collects process-wide helpers that reach several target types in three assemblies, each result
 * cast to its return type. The bb-uno-internal calls end with three nulls and a trailing value of
 * their return type; the bb-uno and Assembly-CSharp calls pass none. JSON goes both ways: ToJson
 * takes any object, and FromJson returns either the JSON object type or a T named by the caller.
 * The keychain and mute calls are void and carry no platform check.
 */
using System;
using UnityEngine;
using static UniApi;

public static partial class UNI
{
    /// <summary>
    /// Process-wide helpers. JSON and thread checks go to Talmenix.Uno.GlobalModule in bb-uno,
    /// channel and code name go to BasicEntryInternalExt in bb-uno-internal, and keychain and audio
    /// go to Assembly-CSharp.
    /// </summary>
    public static class Global
    {
        //当前程序是否在主线程中执行
        public static bool IsInMainThread()
        {
            // Unboxed with (bool). The call itself is made on whatever thread the caller is on.
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.GlobalModule",
                    "IsInMainThread",
                    null,
                    null
                    );
        }
        //将一个对象序列化为一个json字符串
        public static string ToJson(object obj)
        {
            // The parameter type is object, so value types are boxed on the way in: ToJson(3)
            // passes a boxed int with the type array {object}.
            return (string)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.GlobalModule",
                    "ToJson",
                    new object[] { obj },
                    new System.Type[] { typeof(object) }
                    );
        }
        public static Talmenix.Uno.BBJsonObject FromJson(string jsonStr)
        {
            // Both FromJson wrappers send the same method name and parameter types {string}. Only
            // the type-argument array in the generic form tells them apart.
            return (Talmenix.Uno.BBJsonObject)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.GlobalModule",
                    "FromJson",
                    new object[] { jsonStr },
                    new System.Type[] { typeof(string) }
                    );
        }
        public static T FromJson<T>(string jsonStr)
        {
            // With T = int this sends type arguments {int} and unboxes the result, so a null
            // result then throws NullReferenceException.
            return (T)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.GlobalModule",
                    "FromJson",
                    new object[] { jsonStr },
                    new System.Type[] { typeof(string) },
                    new System.Type[] { typeof(T) }
                    );
        }

        //获取故事代码
        public static string CodeName()
        {
            // Goes to a different target type from Cfg.App.CodeName, which uses the same assembly
            // and method name.
            return (string)ReflectInvoke(
                    "bb-uno-internal",
                    "Talmenix.Uno.BasicEntryInternalExt",
                    "CodeName",
                    null,
                    null,
                    null,
                    ""
                    );
        }
        //获取渠道相关信息
        public static Talmenix.Uno.Internal.BabyChannel Channel()
        {
            // The enum is a value type, so unboxing a null result throws NullReferenceException.
            // The trailing BabyChannel.Unknown is of that same enum type.
            return (Talmenix.Uno.Internal.BabyChannel)ReflectInvoke(
                    "bb-uno-internal",
                    "Talmenix.Uno.BasicEntryInternalExt",
                    "Channel",
                    null,
                    null,
                    null,
                    Talmenix.Uno.Internal.BabyChannel.Unknown
                    );
        }
        //获取渠道相关信息字符表示
        public static string ChannelString()
        {
            return (string)ReflectInvoke(
                    "bb-uno-internal",
                    "Talmenix.Uno.BasicEntryInternalExt",
                    "ChannelString",
                    null,
                    null,
                    null,
                    "A000"
                    );
        }
        //当渠道是国际英文版时，返回真
        public static bool IsChannelInternational()
        {
            // The five channel checks from here on share one shape: the same target type, three
            // nulls and a trailing false, differing only in the method name string.
            return (bool)ReflectInvoke(
                    "bb-uno-internal",
                    "Talmenix.Uno.BasicEntryInternalExt",
                    "IsChannelInternational",
                    null,
                    null,
                    null,
                    false
                    );
        }
        //当渠道属于国际英文版相关的渠道时返回真
        public static bool IsKindofInternational()
        {
            return (bool)ReflectInvoke(
                    "bb-uno-internal",
                    "Talmenix.Uno.BasicEntryInternalExt",
                    "IsKindofInternational",
                    null,
                    null,
                    null,
                    false
                    );
        }
        //当渠道属于国际语言的海外渠道
        public static bool IsChineseInternational()
        {
            return (bool)ReflectInvoke(
                    "bb-uno-internal",
                    "Talmenix.Uno.BasicEntryInternalExt",
                    "IsChineseInternational",
                    null,
                    null,
                    null,
                    false
                    );
        }
        //当渠道属于简中海外独立版时返回真
        public static bool IsSimplifiedChineseOnly()
        {
            return (bool)ReflectInvoke(
                    "bb-uno-internal",
                    "Talmenix.Uno.BasicEntryInternalExt",
                    "IsSimplifiedChineseOnly",
                    null,
                    null,
                    null,
                    false
                    );
        }
        //当前渠道属于中文版相关的任一渠道时返回真
        public static bool IsLanguageKindofChinese()
        {
            return (bool)ReflectInvoke(
                    "bb-uno-internal",
                    "Talmenix.Uno.BasicEntryInternalExt",
                    "IsLanguageKindofChinese",
                    null,
                    null,
                    null,
                    false
                    );
        }

        //获取渠道的目标语言信息
        public static string GetLanguage()
        {
            // The trailing string value matches the string return type, and the (string) cast lets
            // a null result through.
            return (string)ReflectInvoke(
                    "bb-uno-internal",
                    "Talmenix.Uno.BasicEntryInternalExt",
                    "GetLanguage",
                    null,
                    null,
                    null,
                    "zh"
                    );
        }
        //iOS 专用,存储数据到安全存储区
        public static void KeyChainSet(string key,string value)
        {
            // No IsPlatform check wraps the three keychain calls, so they are made on every
            // platform. Key and value are strings with no null check here.
            ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.GlobalUniApi",
                    "KeyChainSet",
                    new object[] { key,value },
                    new System.Type[] { typeof(string), typeof(string) }
                    );
        }
        //iOS 专用,从安全存储区获取数据
        public static string KeyChainGet(string key)
        {
            // A (string) cast, so a null result comes back as null.
            return (string)ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.GlobalUniApi",
                    "KeyChainGet",
                    new object[] { key },
                    new System.Type[] { typeof(string)}
                    );
        }
        //iOS 专用,从安全存储区删除数据
        public static void KeyChainDel(string key)
        {
            ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.GlobalUniApi",
                    "KeyChainDel",
                    new object[] { key },
                    new System.Type[] { typeof(string) }
                    );
        }
        //设置所有声音静音
        public static void SetMuteAll(bool mute)
        {
            // SetMuteAll(true) binds here with the type array {bool}. SetMuteAll(true, true) binds
            // to the two-bool form below.
            ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.BBAudio",
                    "SetMuteAll",
                    new object[] { mute },
                    new System.Type[] { typeof(bool) }
                    );
        }
        //设置所有声音静音,但排除TalmenixAudio
        public static void SetMuteAll(bool mute, bool exceptBBAudio)
        {
            // Goes to the audio target type, not the global one the keychain calls use, under the
            // same SetMuteAll name as the one-argument form.
            ReflectInvoke(
                    "Assembly-CSharp",
                    "Talmenix.Product.BBAudio",
                    "SetMuteAll",
                    new object[] { mute, exceptBBAudio },
                    new System.Type[] { typeof(bool), typeof(bool) }
                    );
        }
    }
}
