/*
 * Sends log messages at five levels through one target type, one wrapper per level, with no
 * filtering or formatting here.
 */
using System;
using UnityEngine;
using static UniApi;

public static partial class UNI
{

    /// <summary>
    /// Each level forwards one object[] to Talmenix.Uno.ULogUniApi under the same method name.
    /// </summary>
    public static class Log
    {

        public static void Info(object[] objs)
        {

            // The caller's array is wrapped as the single element of a new object[], so the target
            // receives it as one argument. Passing objs directly would spread its elements as
            // separate arguments. A null objs becomes one null argument.
            ReflectInvoke(
                   "bb-uno",
                   "Talmenix.Uno.ULogUniApi",
                   "Info",
                   new object[] { objs },
                   new System.Type[] { typeof(object[]) }
                   );
        }
        public static void Debug(object[] objs)
        {

            ReflectInvoke(
                   "bb-uno",
                   "Talmenix.Uno.ULogUniApi",
                   "Debug",
                   new object[] { objs },
                   new System.Type[] { typeof(object[]) }
                   );
        }
        public static void Warning(object[] objs)
        {

            ReflectInvoke(
                   "bb-uno",
                   "Talmenix.Uno.ULogUniApi",
                   "Warning",
                   new object[] { objs },
                   new System.Type[] { typeof(object[]) }
                   );
        }
        public static void Error(object[] objs)
        {

            ReflectInvoke(
                   "bb-uno",
                   "Talmenix.Uno.ULogUniApi",
                   "Error",
                   new object[] { objs },
                   new System.Type[] { typeof(object[]) }
                   );
        }
        public static void Excepiton(object[] objs)
        {

            // The method name string matches this wrapper's own name exactly, so renaming either
            // side alone breaks the call at run time.
            ReflectInvoke(
                   "bb-uno",
                   "Talmenix.Uno.ULogUniApi",
                   "Excepiton",
                   new object[] { objs },
                   new System.Type[] { typeof(object[]) }
                   );
        }



    }
}
