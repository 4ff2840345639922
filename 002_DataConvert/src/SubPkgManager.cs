/*
 * Reports play time for a named package and ends play through one target type, with no state kept
 * here.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using static UniApi;

public static partial class UNI
{ 
    /// <summary>
    /// Forwards to Talmenix.Product.SubPackageHandlerUniApi in Assembly-CSharp, with no platform
    /// check.
    /// </summary>
    public static class SubPkgManager
    {
        //设置此次玩的时长,模块信息放在settings的modules这个字段中 
        public static void SetPlayTime(string name,string settings)
        {

            // name and settings are both strings, so the type array cannot catch them being
            // swapped. The settings string is passed as given, with no parsing here.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.SubPackageHandlerUniApi",
                   "SetPlayTime",
                   new object[] { name,settings },
                   new System.Type[] { typeof(string),typeof(string) }
                   );
        }

        public static void EndPlay()
        {

            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.SubPackageHandlerUniApi",
                   "EndPlay",
                   null,
                   null
                   );
        }

    }
}
