/*
 * Drives the SelfAD flow on one target type: an availability check, launch data, showing the ad,
 * then accepting or rejecting it, plus module registration and play-time recording. Results come
 * back as data objects cast to types from the imported DataConvert namespace. No state is kept
 * here between calls.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Talmenix.Uno.UniApi.DataConvert;
using static UniApi;

/// <summary>
/// 自己的广告业务
/// </summary>
public static partial class UNI
{ 
    /// <summary>
    /// Forwards to Talmenix.Product.SuperApp.SelfADUniApi in Assembly-CSharp, with no platform
    /// check.
    /// </summary>
    public static class SelfAD
    {
        //广告可用是否存在
        public static bool IsAvaliable()
        {

            // (bool) unboxing throws on a null result.
            return (bool)ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.SuperApp.SelfADUniApi",
                   "IsAvaliable",
                   null,
                   null
                   );
        }
        //获取起始信息
        public static SelfADLaunchUniData GetLaunchData()
        {

            // The reference cast to SelfADLaunchUniData passes null through and throws
            // InvalidCastException for an object of another type.
            return (SelfADLaunchUniData)ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.SuperApp.SelfADUniApi",
                   "GetLaunchData",
                   null,
                   null
                   );
        }

        public static SelfADOutputUniData ShowSelfAD()
        {

            // Calls ShowSelfAD and returns its output data, cast the same way as the launch data.
            return (SelfADOutputUniData)ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.SuperApp.SelfADUniApi",
                   "ShowSelfAD",
                   null,
                   null
                   );
        } 
        public static void AcceptAD()
        {

            // AcceptAD and RejectAD take no arguments, so nothing here ties them to a particular
            // ShowSelfAD result.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.SuperApp.SelfADUniApi",
                   "AcceptAD",
                   null,
                   null
                   );
        }
        public static void RejectAD()
        {

            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.SuperApp.SelfADUniApi",
                   "RejectAD",
                   null,
                   null
                   );
        }
        public static void AddModule(String name)
        {

            // The name is typed System.String, the same type as string. AddModule and RemoveModule
            // differ only in the method name string.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.SuperApp.SelfADUniApi",
                   "AddModule",
                   new object[] { name },
                   new System.Type[] { typeof(String) }
                   );
        }
        public static void RemoveModule(String name)
        {

            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.SuperApp.SelfADUniApi",
                   "RemoveModule",
                   new object[] { name },
                   new System.Type[] { typeof(String) }
                   );
        }
        public static void RecordPlayTime()
        {

            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.SuperApp.SelfADUniApi",
                   "RecordPlayTime",
                   null,
                   null
                   );
        }
    }
}
