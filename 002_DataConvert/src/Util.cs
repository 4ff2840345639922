/*
 * Forwards path building, mouse raycasts, thread dispatch and timestamp conversion to one target
 * type. The raycast wrappers come in four families, each with a GameObject and a Collider version
 * in three lengths that add maxDistance and then layerMask. The single-hit forms return a bool or
 * a Tuple of a bool and one RaycastHit; the All forms return a bool or a Tuple with a RaycastHit
 * array. The thread helpers take the job as a delegate and return without a result. Timestamp
 * conversions go both ways, in seconds or milliseconds, as strings or numbers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Threading;
using static UniApi;

public static partial class UNI
{
    /// <summary>
    /// Path, raycast, threading and timestamp helpers, forwarded to Talmenix.Uno.UtilUniApi in
    /// bb-uno. Raycast overloads share names and differ only by target type (GameObject or
    /// Collider), maxDistance and layerMask. The type array is what tells them apart.
    /// </summary>
    public static class Util
    {
        //构建目录路径,短的路径在左边,长的目录在右边
        public static string BuildPath(string path0, string[] paths)
        {
            // BuildPath takes one path and then an array, so a call needs new[] { "a", "b" } for
            // the rest. The array is a single entry in the argument array, typed string[].
            return (string)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "BuildPath",
                    new object[] { path0, paths },
                    new System.Type[] { typeof(string), typeof(string[]) }
                    );
        }
        //当前鼠标位置下的所有对象
        public static IList<RaycastResult> RayCast()
        {
            // The parameterless RayCast sends null arrays. The result is cast to
            // IList<RaycastResult>, so null passes through.
            return (IList<RaycastResult>)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayCast",
                    null,
                    null
                    );
        }
        //当前鼠标位置下的所有对象
        public static IList<RaycastResult> RayCast(int layerMask)
        {
            // layerMask is an int bit mask: 1 << 5 selects only layer 5, and (1 << 5) | (1 << 8)
            // selects layers 5 and 8.
            return (IList<RaycastResult>)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayCast",
                    new object[] { layerMask },
                    new System.Type[] { typeof(int) }
                    );
        }
        //该对象是否遮挡着当前鼠标位置
        public static bool RayCastIsOnTop(GameObject target)
        {
            // The target GameObject is passed as given, and (bool) unboxing throws on a null
            // result.
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayCastIsOnTop",
                    new object[] { target },
                    new System.Type[] { typeof(GameObject) }
                    );
        }
        //该对象是否遮挡着当前鼠标位置
        public static bool RayCastIsOnTop(GameObject target, int layerMask)
        {
            // Adds the layer mask as a second argument typed int.
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayCastIsOnTop",
                    new object[] { target,layerMask },
                    new System.Type[] { typeof(GameObject),typeof(int) }
                    );
        }
        // 射线碰撞检测, 只检测一个物体，返回命中详情
        public static Tuple<bool, RaycastHit> RayHitByMouseDetail(GameObject target)
        {
            // The result is a Tuple<bool, RaycastHit>. RaycastHit is a struct, so Item2 is a copy
            // of the hit, and a null tuple passes the cast as null.
            return (Tuple<bool, RaycastHit>)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouseDetail",
                    new object[] { target },
                    new System.Type[] { typeof(GameObject) }
                    );
        }

        public static Tuple<bool, RaycastHit> RayHitByMouseDetail(GameObject target, float maxDistance)
        {
            // maxDistance is a float: RayHitByMouseDetail(go, 10) converts 10 to 10f before
            // boxing, so the type array's typeof(float) stays correct.
            return (Tuple<bool, RaycastHit>)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouseDetail",
                    new object[] { target,maxDistance },
                    new System.Type[] { typeof(GameObject), typeof(float) }
                    );
        }

        public static Tuple<bool, RaycastHit> RayHitByMouseDetail(GameObject target, float maxDistance, int layerMask)
        {
            // Three arguments in the order target, maxDistance, layerMask. A float in the
            // layerMask place does not compile, since float has no implicit conversion to int.
            return (Tuple<bool, RaycastHit>)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouseDetail",
                    new object[] { target, maxDistance, layerMask },
                    new System.Type[] { typeof(GameObject), typeof(float), typeof(int) }
                    );
        }

        // 射线碰撞检测, 只检测一个物体
        public static bool RayHitByMouse(GameObject target)
        {
            // The bool-only counterpart of RayHitByMouseDetail, sent under its own name with the
            // same argument shapes.
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouse",
                    new object[] { target },
                    new System.Type[] { typeof(GameObject) }
                    );
        }

        /// <summary>
        /// Same two-entry layout as RayHitByMouseDetail with maxDistance, but the result is unboxed
        /// to bool.
        /// </summary>
        public static bool RayHitByMouse(GameObject target, float maxDistance)
        {
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouse",
                    new object[] { target, maxDistance },
                    new System.Type[] { typeof(GameObject), typeof(float) }
                    );
        }
        /// <summary>
        /// Three entries, with the layer mask last, as in every three-argument raycast wrapper
        /// here.
        /// </summary>
        public static bool RayHitByMouse(GameObject target, float maxDistance, int layerMask)
        {
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouse",
                    new object[] { target, maxDistance, layerMask },
                    new System.Type[] { typeof(GameObject), typeof(float), typeof(int) }
                    );
        }

        // 射线碰撞检测, 单个物体,返回命中详情
        public static Tuple<bool, RaycastHit[]> RayHitByMouseDetailAll(GameObject target)
        {
            // The All forms return a RaycastHit array inside the tuple, not a single hit, so Item2
            // can hold several hits.
            return (Tuple<bool, RaycastHit[]>)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouseDetailAll",
                    new object[] { target },
                    new System.Type[] { typeof(GameObject) }
                    );
        }

        /// <summary>
        /// maxDistance is a float, converted from an int literal at compile time as in the
        /// single-hit forms.
        /// </summary>
        public static Tuple<bool, RaycastHit[]> RayHitByMouseDetailAll(GameObject target, float maxDistance)
        {
            return (Tuple<bool, RaycastHit[]>)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouseDetailAll",
                    new object[] { target, maxDistance },
                    new System.Type[] { typeof(GameObject), typeof(float) }
                    );
        }

        /// <summary>
        /// A (Tuple&lt;bool, RaycastHit[]&gt;) cast, so a null result passes through while any
        /// other tuple type throws InvalidCastException.
        /// </summary>
        public static Tuple<bool, RaycastHit[]> RayHitByMouseDetailAll(GameObject target, float maxDistance, int layerMask)
        {
            return (Tuple<bool, RaycastHit[]>)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouseDetailAll",
                    new object[] { target, maxDistance, layerMask },
                    new System.Type[] { typeof(GameObject), typeof(float), typeof(int) }
                    );
        }

        // 射线碰撞检测, 单个物体 
        public static bool RayHitByMouseAll(GameObject target)
        {
            // The bool-only All form, unboxed like RayHitByMouse.
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouseAll",
                    new object[] { target },
                    new System.Type[] { typeof(GameObject) }
                    );
        }

        /// <summary>
        /// Adds maxDistance as a float second argument.
        /// </summary>
        public static bool RayHitByMouseAll(GameObject target, float maxDistance)
        {
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouseAll",
                    new object[] { target, maxDistance },
                    new System.Type[] { typeof(GameObject), typeof(float) }
                    );
        }

        /// <summary>
        /// Three entries {GameObject, float, int}, matching the other three-argument families.
        /// </summary>
        public static bool RayHitByMouseAll(GameObject target, float maxDistance, int layerMask)
        {
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouseAll",
                    new object[] { target, maxDistance, layerMask },
                    new System.Type[] { typeof(GameObject), typeof(float), typeof(int) }
                    );
        }




        /// <summary>
        /// The Collider family uses the same method names as above and is told apart on the target
        /// only by typeof(Collider) instead of typeof(GameObject). RayHitByMouseDetail(null) does
        /// not compile, because null fits both types and neither converts to the other.
        /// </summary>
        public static Tuple<bool, RaycastHit> RayHitByMouseDetail(Collider target)
        {
            return (Tuple<bool, RaycastHit>)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouseDetail",
                    new object[] { target },
                    new System.Type[] { typeof(Collider) }
                    );
        }

        /// <summary>
        /// As in the GameObject version, maxDistance follows the target.
        /// </summary>
        public static Tuple<bool, RaycastHit> RayHitByMouseDetail(Collider target, float maxDistance)
        {
            return (Tuple<bool, RaycastHit>)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouseDetail",
                    new object[] { target, maxDistance },
                    new System.Type[] { typeof(Collider), typeof(float) }
                    );
        }

        /// <summary>
        /// Three entries {Collider, float, int}, so the layer mask is again last.
        /// </summary>
        public static Tuple<bool, RaycastHit> RayHitByMouseDetail(Collider target, float maxDistance, int layerMask)
        {
            return (Tuple<bool, RaycastHit>)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouseDetail",
                    new object[] { target, maxDistance, layerMask },
                    new System.Type[] { typeof(Collider), typeof(float), typeof(int) }
                    );
        }

        // 射线碰撞检测, 只检测一个物体
        public static bool RayHitByMouse(Collider target)
        {
            // A Collider variable binds here, and a GameObject variable binds to the earlier form.
            // Passing go.GetComponent<Collider>() instead of go therefore changes which target
            // overload is asked.
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouse",
                    new object[] { target },
                    new System.Type[] { typeof(Collider) }
                    );
        }

        /// <summary>
        /// Two entries {Collider, float}.
        /// </summary>
        public static bool RayHitByMouse(Collider target, float maxDistance)
        {
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouse",
                    new object[] { target, maxDistance },
                    new System.Type[] { typeof(Collider), typeof(float) }
                    );
        }
        /// <summary>
        /// Three entries {Collider, float, int}, with the layer mask last.
        /// </summary>
        public static bool RayHitByMouse(Collider target, float maxDistance, int layerMask)
        {
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouse",
                    new object[] { target, maxDistance, layerMask },
                    new System.Type[] { typeof(Collider), typeof(float), typeof(int) }
                    );
        }

        // 射线碰撞检测, 单个物体,返回命中详情
        public static Tuple<bool, RaycastHit[]> RayHitByMouseDetailAll(Collider target)
        {
            // The Collider version of the All detail form, returning a hit array in the tuple.
            return (Tuple<bool, RaycastHit[]>)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouseDetailAll",
                    new object[] { target },
                    new System.Type[] { typeof(Collider) }
                    );
        }

        /// <summary>
        /// Adds the float maxDistance to the Collider All detail form.
        /// </summary>
        public static Tuple<bool, RaycastHit[]> RayHitByMouseDetailAll(Collider target, float maxDistance)
        {
            return (Tuple<bool, RaycastHit[]>)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouseDetailAll",
                    new object[] { target, maxDistance },
                    new System.Type[] { typeof(Collider), typeof(float) }
                    );
        }

        /// <summary>
        /// Three entries {Collider, float, int}.
        /// </summary>
        public static Tuple<bool, RaycastHit[]> RayHitByMouseDetailAll(Collider target, float maxDistance, int layerMask)
        {
            return (Tuple<bool, RaycastHit[]>)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouseDetailAll",
                    new object[] { target, maxDistance, layerMask },
                    new System.Type[] { typeof(Collider), typeof(float), typeof(int) }
                    );
        }

        // 射线碰撞检测, 单个物体 
        public static bool RayHitByMouseAll(Collider target)
        {
            // The bool-only All form for a Collider.
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouseAll",
                    new object[] { target },
                    new System.Type[] { typeof(Collider) }
                    );
        }

        /// <summary>
        /// Two entries {Collider, float}.
        /// </summary>
        public static bool RayHitByMouseAll(Collider target, float maxDistance)
        {
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouseAll",
                    new object[] {  target, maxDistance },
                    new System.Type[] {  typeof(Collider), typeof(float) }
                    );
        }

        /// <summary>
        /// Three entries {Collider, float, int}, the last Collider raycast form.
        /// </summary>
        public static bool RayHitByMouseAll(Collider target, float maxDistance, int layerMask)
        {
            return (bool)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "RayHitByMouseAll",
                    new object[] { target , maxDistance, layerMask },
                    new System.Type[] {  typeof(Collider), typeof(float), typeof(int) }
                    );
        }

        //将任务在后台线程中运行
        public static void RunInNewThread(WaitCallback job,object threadState)
        {
            // WaitCallback takes one object parameter, the shape threadState has. The job and the
            // state are sent as two separate arguments.
            ReflectInvoke(
                  "bb-uno",
                  "Talmenix.Uno.UtilUniApi",
                  "RunInNewThread",
                  new object[] { job, threadState },
                  new System.Type[] { typeof(WaitCallback),typeof(object) }
                  );
        }
        //将任务在主线程中运行,在工作线程中调用UnityEngine依赖的方法,可能会抛异常
        public static void RunInMainThread(Action job)
        {
            // job is a parameterless Action, so any state it needs must be captured in the
            // delegate.
            ReflectInvoke(
                  "bb-uno",
                  "Talmenix.Uno.UtilUniApi",
                  "RunInMainThread",
                  new object[] { job },
                  new System.Type[] { typeof(Action) }
                  );
        }


        //Timestamp转为DateTime
        public static DateTime DateTimeFromTimestamp(string timestamp)
        {
            // DateTimeFromTimestamp("123") binds to this string form, and a non-negative int
            // constant binds to the uint form below. An int variable binds to neither without a
            // cast to uint or a ToString.
            return (DateTime)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "DateTimeFromTimestamp",
                    new object[] { timestamp },
                    new System.Type[] { typeof(string) }
                    );
        }

        //Timestamp转为DateTime
        public static DateTime DateTimeFromTimestamp(uint timestamp)
        {
            // (DateTime) unboxing needs a boxed DateTime, so a null result throws
            // NullReferenceException.
            return (DateTime)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "DateTimeFromTimestamp",
                    new object[] { timestamp },
                    new System.Type[] { typeof(uint) }
                    );
        }

        //Timestamp_MS转为DateTime
        public static DateTime DateTimeFromTimestampMS(string timestampMs)
        {
            // The MS forms take milliseconds instead of seconds, so 1500 here stands for the same
            // span as 1.5 in the seconds forms.
            return (DateTime)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "DateTimeFromTimestampMS",
                    new object[] { timestampMs },
                    new System.Type[] { typeof(string) }
                    );
        }

        //Timestamp_MS转为DateTime
        public static DateTime DateTimeFromTimestampMS(long timestampMs)
        {
            // An int variable widens implicitly to long and binds here, unlike the seconds form,
            // which needs a uint.
            return (DateTime)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "DateTimeFromTimestampMS",
                    new object[] { timestampMs },
                    new System.Type[] { typeof(long) }
                    );
        }


        //datetime to timestamp
        public static string DateTimeToTimeStamp(DateTime datetime)
        {
            // DateTime is a struct and is boxed into the argument array. The result comes back as
            // a string, the type the string-taking DateTimeFromTimestamp accepts.
            return (string)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "DateTimeToTimeStamp",
                    new object[] { datetime },
                    new System.Type[] { typeof(DateTime) }
                    );
        }


        //DateTime转为Timestamp_MS
        public static string DateTimeToTimeStampMS(DateTime datetime)
        {
            // The milliseconds variant, returning a string of the type
            // DateTimeFromTimestampMS(string) takes.
            return (string)ReflectInvoke(
                    "bb-uno",
                    "Talmenix.Uno.UtilUniApi",
                    "DateTimeToTimeStampMS",
                    new object[] { datetime },
                    new System.Type[] { typeof(DateTime) }
                    );
        }

    }
}
