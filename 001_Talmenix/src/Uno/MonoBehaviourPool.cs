/*
 * Pools MonoBehaviour components of type T that all live on one container GameObject. New
 * instances are added to that object with AddComponent, and disposal destroys only the component.
 * Enter and leave callbacks go to the base pool's inPoolFn and outPoolFn.
 */
using System;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// 对象容器（池）
    /// </summary>
    public class MonoBehaviourPool<T> : ObjectPool<T> where T : MonoBehaviour
    {
        private GameObject _container;

        /// <summary>
        /// 对象池的构造方法
        /// </summary>
        /// <param name="container">隐藏物体管理池</param>
        /// <param name="inPoolFn">对象进入池的时候执行的方法</param>
        /// <param name="outPoolFn">对象离开池的时候执行的方法</param>
        /// <param name="cap">对象池的容量</param>
        /// <param name="maxCap">对象池最大容量，超出时不再接收对象，并销毁该对象</param>
        public MonoBehaviourPool(GameObject container, Action<T> inPoolFn = null, Action<T> outPoolFn = null, int cap = 20, int maxCap = 50)
            : base(cap, maxCap)
        {
            this._container = container;

            disposeFn = (m) =>
            {
                GameObject.Destroy(m);
            };
            instantiateFn = () =>
            {
                // Reads _container when it runs, so the container must still exist whenever an
                // empty pool creates an instance.
                return _container.AddComponent<T>();
            };
            this.inPoolFn = inPoolFn;
            this.outPoolFn = outPoolFn;
        }
    }
}
