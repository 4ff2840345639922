/*
 * Instantiate and destroy helpers for Unity objects that work both in play mode and in the editor.
 * The receiver only gives the calls extension syntax, while the instantiate and destroy methods
 * act on prefab or target. Clones keep the prefab's exact name.
 */
using System;
// ReSharper disable once CheckNamespace
using Object = UnityEngine.Object;
namespace Talmenix
 {
    public static class UnityEngineObjectExtensions {
        /// <summary>
        /// 扩展实例化
        /// </summary>
        /// <param name="o"></param>
        /// <param name="prefab"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T DoInstantiate<T>(this Object o, T prefab) where T : Object {
            // Instantiate names the clone after the prefab with a (Clone) suffix, and copying the
            // name back removes it.
            var res = UnityEngine.Object.Instantiate<T>(prefab);
            res.name = prefab.name;
            return res;
        }

        public static T DoInstantiate<T>(this Object o, T prefab, UnityEngine.Transform parent, bool worldPositionStays)
            where T : Object {
            var res = UnityEngine.Object.Instantiate<T>(prefab, parent, worldPositionStays);
            res.name = prefab.name;
            return res;
        }

        /// <summary>
        /// 扩展销毁单个对象
        /// </summary>
        /// <param name="o"></param>
        /// <param name="target"></param>
        [Obsolete("pleease use DoDestroy")]
        public static void DoDestory(this Object o, Object target) {
            // Destroy is deferred to the end of the frame and is meant for play mode; outside play
            // mode, as in editor scripts, DestroyImmediate removes the object at once.
            if (UnityEngine.Application.isPlaying) {
                UnityEngine.Object.Destroy(target);
            }
            else {
                UnityEngine.Object.DestroyImmediate(target);
            }
        }
        
        /// <summary>
        /// 扩展销毁单个对象
        /// </summary>
        /// <param name="o"></param>
        /// <param name="target"></param>
        public static void DoDestroy(this Object o, Object target) {
            if (UnityEngine.Application.isPlaying) {
                UnityEngine.Object.Destroy(target);
            }
            else {
                UnityEngine.Object.DestroyImmediate(target);
            }
        }
        
        /// <summary>
        /// For a MonoBehaviour, its whole GameObject is destroyed; any other Object, such as a
        /// GameObject or another component, is destroyed itself.
        /// </summary>
        public static void DestoryGameObject(this Object o)
        {
            if (o is UnityEngine.MonoBehaviour)
            {
                DoDestroy(o, (o as UnityEngine.MonoBehaviour).gameObject);
            }
            else
            {
                DoDestroy(o, o);  
            }
        }
        
    }
}
