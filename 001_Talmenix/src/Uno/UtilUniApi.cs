/*
 * Gathers static helper entry points under the Util module for path building, mouse raycasting,
 * thread dispatch and Unix timestamp conversion. Every method is a one-line wrapper that forwards
 * to PathUtil, UniversalRaycaster, RayUtil, ThreadHelper or TimeUtil. When distance or mask is
 * omitted, the raycast overloads fill in float.PositiveInfinity and Physics.DefaultRaycastLayers.
 * The Detail variants return the helper's bool and its out hits together in a Tuple, with Item1 as
 * the success flag and Item2 as the hit data. The class holds no state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Talmenix.Uno.UniApi;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Talmenix.Uno
{
    [UniApiModule("Util", "实用便捷方法集合")]
    public static class UtilUniApi
    {
        /// <summary>
        /// path0 is required, so at least one segment is always passed, and PathUtil.Build does the
        /// joining; per the attribute text, BuildPath("a", "b", "c") gives "a/b/c".
        /// </summary>
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "创建路径，会将传入的所有string用\"/\"符号连接起来，避免自己手动拼接")]
        public static string BuildPath(string path0, params string[] paths) => PathUtil.Build(path0, paths);

        /// <summary>
        /// Physics.DefaultRaycastLayers covers every layer except Ignore Raycast; the overload
        /// below lets a caller narrow the mask.
        /// </summary>
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "从鼠标当前坐标创建一个射线并返回当前射线碰撞结果(RaycastResult包含的信息不如RaycastHit多）")]
        public static IList<RaycastResult> RayCast() => UniversalRaycaster.Cast(Physics.DefaultRaycastLayers);
        
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "从鼠标当前坐标创建一个射线并返回当前射线碰撞结果(RaycastResult包含的信息不如RaycastHit多）")]
        public static IList<RaycastResult> RayCast(int layerMask) => UniversalRaycaster.Cast(layerMask);
        
        /// <summary>
        /// Uses the same layer default as RayCast(), and the overload after it takes an explicit
        /// mask; UniversalRaycaster decides whether target is the first thing hit.
        /// </summary>
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "从鼠标当前坐标创建一个射线并返回目标是否是第一个被射线碰到的物体")]
        public static bool RayCastIsOnTop(GameObject target) => UniversalRaycaster.IsOnTop(target, Physics.DefaultRaycastLayers);
        
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "从鼠标当前坐标创建一个射线并返回目标是否是第一个被射线碰到的物体")]
        public static bool RayCastIsOnTop(GameObject target, int layerMask) => UniversalRaycaster.IsOnTop(target, layerMask);

        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, 
            "从鼠标发出射线检测该射线是否会第一个碰到target参数。一定是第一个碰到才会返回true。\n" +
            "返回值包含2个值，A是是否成功，B是碰撞结果。"
        )]public static Tuple<bool, RaycastHit> RayHitByMouseDetail(GameObject target) {
            // C# evaluates arguments left to right, so CastFromMouse runs and assigns hit before
            // hit is read for Item2. Putting hit first would not compile, because it would be read
            // before it is declared and assigned.
            return new Tuple<bool, RaycastHit>(RayUtil.CastFromMouse(target, out RaycastHit hit, float.PositiveInfinity, Physics.DefaultRaycastLayers), hit);
        }
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, 
            "从鼠标发出射线检测该射线是否会第一个碰到target参数。一定是第一个碰到才会返回true。\n" +
            "返回值包含2个值，A是是否成功，B是碰撞结果。"
        )]public static Tuple<bool, RaycastHit> RayHitByMouseDetail(GameObject target, float maxDistance) {
            return new Tuple<bool, RaycastHit>(RayUtil.CastFromMouse(target, out RaycastHit hit, maxDistance, Physics.DefaultRaycastLayers), hit);
        }
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, 
            "从鼠标发出射线检测该射线是否会第一个碰到target参数。一定是第一个碰到才会返回true。\n" +
            "返回值包含2个值，A是是否成功，B是碰撞结果。"
        )]public static Tuple<bool, RaycastHit> RayHitByMouseDetail(GameObject target, float maxDistance, int layerMask) {
            // All three GameObject Detail overloads end here with an explicit distance and mask;
            // the shorter ones only supply the defaults.
            return new Tuple<bool, RaycastHit>(RayUtil.CastFromMouse(target, out RaycastHit hit, maxDistance, layerMask), hit);
        }
        
        /// <summary>
        /// Returns the same flag as RayHitByMouseDetail, but calls the CastFromMouse overload
        /// without an out parameter, so no hit data or tuple is built.
        /// </summary>
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "从鼠标发出射线检测该射线是否会第一个碰到target参数。一定是第一个碰到才会返回true。")]
        public static bool RayHitByMouse(GameObject target) => RayUtil.CastFromMouse(target, float.PositiveInfinity, Physics.DefaultRaycastLayers);
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "从鼠标发出射线检测该射线是否会第一个碰到target参数。一定是第一个碰到才会返回true。")]
        public static bool RayHitByMouse(GameObject target, float maxDistance) => RayUtil.CastFromMouse(target, maxDistance, Physics.DefaultRaycastLayers);
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "从鼠标发出射线检测该射线是否会第一个碰到target参数。一定是第一个碰到才会返回true。")]
        public static bool RayHitByMouse(GameObject target, float maxDistance, int layerMask) => RayUtil.CastFromMouse(target, maxDistance, layerMask);
        
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, 
            "从鼠标发出射线检测该射线是否会碰到target参数，即便有其他物体遮挡也会返回true。\n" +
            "返回值包含2个值，A是是否成功，B是射线触发的所有碰撞结果。"
        )]
        public static Tuple<bool, RaycastHit[]> RayHitByMouseDetailAll(GameObject target) {
            // The All variants go through RayUtil.CastFromMouseAll, which per the attribute text
            // succeeds even when other objects lie in front of target. Item2 carries the array of
            // every hit the ray produced.
            return new Tuple<bool, RaycastHit[]>(RayUtil.CastFromMouseAll(target, out RaycastHit[] hit, float.PositiveInfinity, Physics.DefaultRaycastLayers), hit);
        }
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, 
            "从鼠标发出射线检测该射线是否会碰到target参数，即便有其他物体遮挡也会返回true。\n" +
            "返回值包含2个值，A是是否成功，B是射线触发的所有碰撞结果。"
        )]
        public static Tuple<bool, RaycastHit[]> RayHitByMouseDetailAll(GameObject target, float maxDistance) {
            return new Tuple<bool, RaycastHit[]>(RayUtil.CastFromMouseAll(target, out RaycastHit[] hit, maxDistance, Physics.DefaultRaycastLayers), hit);
        }
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, 
            "从鼠标发出射线检测该射线是否会碰到target参数，即便有其他物体遮挡也会返回true。\n" +
            "返回值包含2个值，A是是否成功，B是射线触发的所有碰撞结果。"
        )]
        public static Tuple<bool, RaycastHit[]> RayHitByMouseDetailAll(GameObject target, float maxDistance, int layerMask) {
            return new Tuple<bool, RaycastHit[]>(RayUtil.CastFromMouseAll(target, out RaycastHit[] hit, maxDistance, layerMask), hit);
        }
        
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "从鼠标发出射线检测该射线是否会碰到target参数，即便有其他物体遮挡也会返回true。")]
        public static bool RayHitByMouseAll(GameObject target) => RayUtil.CastFromMouseAll(target, float.PositiveInfinity, Physics.DefaultRaycastLayers);
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "从鼠标发出射线检测该射线是否会碰到target参数，即便有其他物体遮挡也会返回true。")]
        public static bool RayHitByMouseAll(GameObject target, float maxDistance) => RayUtil.CastFromMouseAll(target, maxDistance, Physics.DefaultRaycastLayers);
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "从鼠标发出射线检测该射线是否会碰到target参数，即便有其他物体遮挡也会返回true。")]
        public static bool RayHitByMouseAll(GameObject target, float maxDistance, int layerMask) => RayUtil.CastFromMouseAll(target, maxDistance, layerMask);
        
        /// <summary>
        /// The Collider overloads mirror the GameObject ones one for one. Because both parameter
        /// types are reference types, a call that passes a bare null literal matches both sets and
        /// fails to compile as ambiguous.
        /// </summary>
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, 
            "从鼠标发出射线检测该射线是否会第一个碰到target参数。一定是第一个碰到才会返回true。\n" +
            "返回值包含2个值，A是是否成功，B是碰撞结果。"
        )]public static Tuple<bool, RaycastHit> RayHitByMouseDetail(Collider target)
            => new Tuple<bool, RaycastHit>(RayUtil.CastFromMouse(target, out RaycastHit hit, float.PositiveInfinity, Physics.DefaultRaycastLayers), hit);
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, 
            "从鼠标发出射线检测该射线是否会第一个碰到target参数。一定是第一个碰到才会返回true。\n" +
            "返回值包含2个值，A是是否成功，B是碰撞结果。"
        )]public static Tuple<bool, RaycastHit> RayHitByMouseDetail(Collider target, float maxDistance)
            => new Tuple<bool, RaycastHit>(RayUtil.CastFromMouse(target, out RaycastHit hit, maxDistance, Physics.DefaultRaycastLayers), hit);
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, 
            "从鼠标发出射线检测该射线是否会第一个碰到target参数。一定是第一个碰到才会返回true。\n" +
            "返回值包含2个值，A是是否成功，B是碰撞结果。"
        )]public static Tuple<bool, RaycastHit> RayHitByMouseDetail(Collider target, float maxDistance, int layerMask)
            => new Tuple<bool, RaycastHit>(RayUtil.CastFromMouse(target, out RaycastHit hit, maxDistance, layerMask), hit);
        
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "从鼠标发出射线检测该射线是否会第一个碰到target参数。一定是第一个碰到才会返回true。")]
        public static bool RayHitByMouse(Collider target)
            => RayUtil.CastFromMouse(target, float.PositiveInfinity, Physics.DefaultRaycastLayers);
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "从鼠标发出射线检测该射线是否会第一个碰到target参数。一定是第一个碰到才会返回true。")]
        public static bool RayHitByMouse(Collider target, float maxDistance)
            => RayUtil.CastFromMouse(target, maxDistance, Physics.DefaultRaycastLayers);
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "从鼠标发出射线检测该射线是否会第一个碰到target参数。一定是第一个碰到才会返回true。")]
        public static bool RayHitByMouse(Collider target, float maxDistance, int layerMask)
            => RayUtil.CastFromMouse(target, maxDistance, layerMask);
        
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, 
            "从鼠标发出射线检测该射线是否会碰到target参数，即便有其他物体遮挡也会返回true。\n" +
            "返回值包含2个值，A是是否成功，B是射线触发的所有碰撞结果。"
        )]
        public static Tuple<bool, RaycastHit[]> RayHitByMouseDetailAll(Collider target) {
            // Uses the same tuple packing as the GameObject version: CastFromMouseAll assigns hit
            // before the constructor reads it as the second argument.
            return new Tuple<bool, RaycastHit[]>(
                RayUtil.CastFromMouseAll(target, out RaycastHit[] hit, float.PositiveInfinity, Physics.DefaultRaycastLayers), hit
            );
        }
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, 
            "从鼠标发出射线检测该射线是否会碰到target参数，即便有其他物体遮挡也会返回true。\n" +
            "返回值包含2个值，A是是否成功，B是射线触发的所有碰撞结果。"
        )]
        public static Tuple<bool, RaycastHit[]> RayHitByMouseDetailAll(Collider target, float maxDistance) {
            return new Tuple<bool, RaycastHit[]>(
                RayUtil.CastFromMouseAll(target, out RaycastHit[] hit, maxDistance, Physics.DefaultRaycastLayers), hit
            );
        }
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, 
            "从鼠标发出射线检测该射线是否会碰到target参数，即便有其他物体遮挡也会返回true。\n" +
            "返回值包含2个值，A是是否成功，B是射线触发的所有碰撞结果。"
        )]
        public static Tuple<bool, RaycastHit[]> RayHitByMouseDetailAll(Collider target, float maxDistance, int layerMask) {
            return new Tuple<bool, RaycastHit[]>(
                RayUtil.CastFromMouseAll(target, out RaycastHit[] hit, maxDistance, layerMask), hit
            );
        }
        
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "从鼠标发出射线检测该射线是否会碰到target参数，即便有其他物体遮挡也会返回true。")]
        public static bool RayHitByMouseAll(Collider target)
            => RayUtil.CastFromMouseAll(target, float.PositiveInfinity, Physics.DefaultRaycastLayers);
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "从鼠标发出射线检测该射线是否会碰到target参数，即便有其他物体遮挡也会返回true。")]
        public static bool RayHitByMouseAll(Collider target, float maxDistance)
            => RayUtil.CastFromMouseAll(target, maxDistance, Physics.DefaultRaycastLayers);
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "从鼠标发出射线检测该射线是否会碰到target参数，即便有其他物体遮挡也会返回true。")]
        public static bool RayHitByMouseAll(Collider target, float maxDistance, int layerMask)
            => RayUtil.CastFromMouseAll(target, maxDistance, layerMask);
        
        /// <summary>
        /// job receives threadState as its single object argument, since WaitCallback takes one
        /// object; scheduling is left to ThreadHelper.QueueOnThreadPool.
        /// </summary>
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "将job开启一个新的线程运行，避免对主线程进行阻塞。")]
        public static void RunInNewThread(WaitCallback job, object threadState) => ThreadHelper.QueueOnThreadPool(job, threadState);

        /// <summary>
        /// The work is queued through ThreadHelper.QueueOnMainThread. Action takes no state, so
        /// anything job needs must be captured in its closure.
        /// </summary>
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "将job运行在主线程下。")]
        public static void RunInMainThread(Action job) => ThreadHelper.QueueOnMainThread(job);

        /// <summary>
        /// uint.TryParse accepts only whole numbers in the uint range 0..4294967295. For example,
        /// "1700000000" parses, while "-5", "1.5", "abc" or "4294967296" throw ArgumentException
        /// before TimeUtil is reached. A null string also fails to parse and throws the same
        /// exception.
        /// </summary>
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "将Unix的时间戳转换为DateTime。")]
        public static DateTime DateTimeFromTimestamp(string timestamp) => TimeUtil.FromTimeStamp(
            uint.TryParse(timestamp, out var v) ? v : throw new ArgumentException("无法转换的timestamp"));

        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "将Unix的时间戳转换为DateTime。")]
        public static DateTime DateTimeFromTimestamp(uint timestamp) => TimeUtil.FromTimeStamp(timestamp);

        /// <summary>
        /// Milliseconds are dropped by cutting off the last three characters, not by dividing, so
        /// "1700000000123" becomes "1700000000". A three-character string leaves an empty string
        /// that fails parsing with ArgumentException. A shorter one makes Substring throw
        /// ArgumentOutOfRangeException, and null throws NullReferenceException.
        /// </summary>
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "将Unix的毫秒时间戳转换为DateTime。")]
        public static DateTime DateTimeFromTimestampMS(string timestampMs) => DateTimeFromTimestamp(timestampMs.Substring(0, timestampMs.Length - 3));

        /// <summary>
        /// Integer division truncates toward zero, so 1700000000999 gives 1700000000 and sub-second
        /// precision is lost. The uint cast is unchecked in the default context, so a negative or
        /// too-large result wraps instead of throwing, e.g. -1500 / 1000 = -1 becomes 4294967295.
        /// </summary>
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "将Unix的毫秒时间戳转换为DateTime。")]
        public static DateTime DateTimeFromTimestampMS(long timestampMs) => TimeUtil.FromTimeStamp((uint)(timestampMs / 1000));

        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "将Unix的毫秒时间戳转换为DateTime。")]
        public static string DateTimeToTimeStamp(DateTime datetime) => TimeUtil.TimeStampToString(datetime);
        
        [UniApi(typeof(UtilUniApi), UniApiPlatform.All, "将Unix的毫秒时间戳转换为DateTime。")]
        public static string DateTimeToTimeStampMS(DateTime datetime) => TimeUtil.TimeStampToString(datetime) + "000";
    }
}
