/*
 * Finds static methods at runtime by assembly, type and method name, caches what it finds, and
 * invokes them. When the method is missing or throws, it returns a default value supplied by the
 * caller. A key built from the names and the parameter and generic type lists ties each call to
 * its cached MethodInfo. Failed lookups are cached as null too. The file also declares plain data
 * classes for ad launch state, ad output and server payloads.
 */
using Talmenix.Uno;
using Talmenix.Uno.UniApi;
using Talmenix.Uno.UniApi.DataConvert;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 接口调用，用于快速插拔和业务接口
/// </summary>
internal static class UniApi
{
    /// <summary>
    /// Maps each call key to its resolved method. A null value records a lookup that failed, so the
    /// assembly scan is not run again for that key.
    /// </summary>
    static Dictionary<string, MethodInfo> _methodCache = new Dictionary<string, MethodInfo>();
    public static object ReflectInvoke(string asmName, string typeName, string methodName, object[] args, System.Type[] parameterTypes, System.Type[] genericTypes = null, object defaultVal = null)
    {
        #region 接口调用
        // For example, asmName "A", typeName "N.T", methodName "M", parameterTypes {typeof(int)}
        // and no generic types give the key "A|N.T|M|System.Int32|()".
        string key = $"{asmName}|{typeName}|{methodName}|{GetArgsKey(parameterTypes)}|{GetArgsKey(genericTypes)}";
        if (Debug.isDebugBuild) Debug.Log("正在使用UniApi调用接口：" + key);
        MethodInfo mi = null;
        if (_methodCache.ContainsKey(key))
        {
            mi = _methodCache[key];
        }
        else
        {
            // Takes the first loaded assembly whose simple name equals asmName. If the assembly
            // loads after a failed lookup, it is still not found, because the null result for that
            // key stays cached.
            var asm = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(g => g.GetName().Name == asmName);
            if (asm != null)
            {
                var t = asm.GetType(typeName);
                if (t != null)
                {
                    // Only static methods, public or non-public, are candidates; instance methods
                    // never match.
                    var mis = t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                    // Overloads whose parameter types equal the given ones exactly are tried first.
                    foreach (var m in mis.OrderBy(m => m.GetParameters().Select(p => p.ParameterType).SequenceEqual(parameterTypes ?? System.Type.EmptyTypes) ? 0 : 1))
                    {
                        if (m.Name == methodName && ParametersMatches(m, parameterTypes))
                        {
                            if (m.IsGenericMethod)
                            {
                                // A generic method is taken only when the caller gives exactly as
                                // many generic types as it declares. Otherwise the loop moves on
                                // to the next overload.
                                if (genericTypes != null && genericTypes.Length == m.GetGenericArguments().Length)
                                {
                                    mi = m;
                                    break;
                                }
                                continue;
                            }
                            else if (genericTypes == null || genericTypes.Length == 0)
                            {
                                // A non-generic method is taken only when no generic types were
                                // given.
                                mi = m;
                                break;
                            }
                        }
                    }
                }
            }
            // Stores the result even when it is null.
            _methodCache.Add(key, mi);
        }
        if (mi == null)
        {
            if (Debug.isDebugBuild) Debug.Log("终端接口不存在，返回默认值:" + defaultVal);
            return defaultVal;
        }
        else
        {
            try
            {
                // The method is static, so the target is null. A generic method is first closed
                // over genericTypes. The args array must line up with the method's parameters.
                var val = mi.IsGenericMethod ? mi.MakeGenericMethod(genericTypes).Invoke(null, args) : mi.Invoke(null, args);
                // The return value is serialized only to write this debug log line.
                if (Debug.isDebugBuild) Debug.Log("接口调用成功,返回值:" + BBJson.Serialize(val, null));
                return val;
            }
            catch (Exception e)
            {
                // Any exception from the call is logged and swallowed, including a
                // TargetInvocationException that wraps an exception thrown inside the method, so
                // the caller gets defaultVal instead.
                Debug.LogException(e);
                if (Debug.isDebugBuild) Debug.Log("终端接口调用出现异常，返回默认值:" + defaultVal);
                return defaultVal;
            }
        }
        #endregion
    }
    static string GetArgsKey(System.Type[] types)
    {
        // A null list and an empty list both produce "()", so they share one cache key.
        if (types == null || types.Length == 0) return "()";
        return string.Join(",", types.Select(t =>
        {
            // An open generic parameter is keyed by its bare name, such as T.
            if (t.IsGenericParameter) return t.Name;
            try
            {
                return t.FullName;
            }
            catch
            {
                return "Null";
            }
        }).ToArray());
    }
    static bool ParametersMatches(MethodInfo mi, System.Type[] types)
    {
        // A null type list means the method must take no parameters.
        var len = types == null ? 0 : types.Length;
        var pis = mi.GetParameters();
        // The parameter count must match exactly; optional and params parameters are not treated
        // specially.
        if (pis.Length != len) return false;
        for (var i = 0; i < pis.Length; i++)
        {
            var p = pis[i];
            // A parameter whose type holds a generic parameter (T, Action<T>) accepts any argument
            // type; otherwise the declared type must be assignable from the given type, so a derived
            // argument matches a base-typed parameter.
            if (!p.ParameterType.ContainsGenericParameters && !p.ParameterType.IsAssignableFrom(types[i]))
            {
                return false;
            }
        }
        return true;
    }

    public static class Platform { public const int iOS = 1, Android = 2; }
    /// <summary>
    /// 是否为某平台
    /// </summary>
    public static bool IsPlatform(int platform)
    {
        // Returns true only for the Android constant, 2. The iOS value 1 and any other value give
        // false.
        return platform == Platform.Android;
    }
}
/// <summary>
/// 数据加工
/// </summary>
namespace Talmenix.Uno.UniApi.DataConvert
{
    public class SelfADLaunchUniData
    {
        /// <summary>
        /// 上一个primaryKey
        /// </summary>
        public string fromAppKey;
        /// <summary>
        /// 子包名字
        /// </summary>
        public string subPackageName;
    }
    /// <summary>
    /// The three disabled flags and jumpFailTimes are marked BBJsonIgnore, unlike the counters, the
    /// index, the play-time list and holidayIndex. The counters are bytes, so each holds 0 to 255.
    /// </summary>
    public class SelfADUniData
    {
        /// <summary>
        /// 正常渠道是否被终结
        /// </summary>
        [BBJsonIgnore]
        public bool normalChannelDisabled = false;
        [BBJsonIgnore]
        public bool installChannelDisabled = false;
        /// <summary>
        /// 更新渠道是否完成更新
        /// </summary>
        [BBJsonIgnore]
        public bool updateChannelDisabled = false;
        /// <summary>
        /// 安装渠道失效次数
        /// </summary>
        public byte installChannelDisableTimes = 0;
        /// <summary>
        /// 更新渠道失效次数
        /// </summary>
        public byte updateChannelDisableTimes = 0;
        /// <summary>
        /// 安装渠道失败次数
        /// </summary>
        public byte installFailTimes = 0;
        /// <summary>
        /// 更新渠道更新失败次数
        /// </summary>
        public byte updateFailTimes = 0;
        /// <summary>
        /// 一小时内跳转播放失败的次数
        /// </summary>
        [BBJsonIgnore]
        public byte jumpFailTimes = 0;
        /// <summary>
        /// 跳转模块的索引
        /// </summary>
        public short lastJumpModuleIndex = 0;

        /// <summary>
        /// 平均游戏播放间隔
        /// </summary>
        public List<float> averagePlayTimes = new List<float>();
        /// <summary>
        /// 节日数据
        /// </summary>
        public int holidayIndex = -1;
    }
    public class SelfADOutputUniData
    {
        /// <summary>
        /// True only when icon is the empty string and audio is null or empty; adType and
        /// moduleName are ignored. A fresh instance is default, while a null icon makes this false.
        /// </summary>
        public bool IsDefault { get { return icon == "" && (audio == null || audio.Length == 0); } }
        public SelfADUniDataType adType;
        public string icon = "";
        public SelfADOutputUniDataAudio[] audio = new SelfADOutputUniDataAudio[0];
        public string moduleName = "";
    }
    public class SelfADOutputUniDataAudio
    {
        public string content;
        public string url;
    }
    /// <summary>
    /// 服务器的数据结构
    /// </summary>
    public class SelfADServerUniData
    {
        public string logo;
        public uint starttime;//游戏中心数据的开始日期[未知格式]
        public string type;
        public uint endtime;
        public string version;
        public string update_time;
        public string child_code;
        public string app_name;
        /// <summary>
        /// Each server audio entry carries a name in addition to url and content, which the output
        /// audio type does not have.
        /// </summary>
        public SelfADServerAudioUniData[] audio;
    }
    public class SelfADServerAudioUniData
    {
        public string url;
        public string content;
        public string name;
    }
}
