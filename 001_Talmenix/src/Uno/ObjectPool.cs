/*
 * A generic pool that keeps idle objects in a FIFO queue, with optional delegates for creating,
 * destroying, entering and leaving. Get hands back the oldest queued object, or creates one when
 * the queue is empty. Set takes an object back unless a capacity limit refuses it, in which case
 * the object is destroyed. Purge destroys the queued objects and keeps the pool usable. After
 * Dispose, any later Set, Get or Purge throws ObjectDisposedException. Subclasses fill
 * instantiateFn and disposeFn in their constructors.
 */
using System;
using System.Collections.Generic;

namespace Talmenix.Uno
{
    public class ObjectPool<T> : IObjectPool<T>
    {
        /// <summary>
        /// 对象池的容量。
        /// </summary>
        public int Capacity { get; private set; }

        /// <summary>
        /// 对象池的最大容量，加入对象之后，如果超出最大容量，会记录错误并销毁该对象
        /// </summary>
        public int MaxCapacity { get; private set; }

        /// <summary>
        /// 对象队列。
        /// </summary>
        protected Queue<T> pool;

        private bool disposed;

        protected Func<T> instantiateFn;
        protected Action<T> disposeFn;

        public Action<T> inPoolFn;
        public Action<T> outPoolFn;

        /// <summary>
        /// When true, which is the default, Capacity is only a soft size and the queue grows up to
        /// MaxCapacity; when false, Capacity is the hard limit.
        /// </summary>
        public bool AutoExpand { get; set; }

        /// <summary>
        /// 对象池的构造方法
        /// </summary>
        /// <param name="capacity">对象池的容量。</param>
        /// <param name="maxCapacity">对象池的最大容量。</param>
        public ObjectPool(int capacity = 20, int maxCapacity = 500)
        {
            pool = new Queue<T>();
            AutoExpand = true;
            this.Capacity = capacity;
            this.MaxCapacity = maxCapacity;
        }

        public virtual bool Set(T poolable)
        {
            if (disposed)
                throw new ObjectDisposedException(GetType().FullName);

            // With Capacity 20 and MaxCapacity 500: if AutoExpand is off, the 21st Set destroys
            // the object and returns false; if it is on, the queue can reach 500, and the 501st
            // Set logs an error and destroys the object.
            if (pool.Count >= Capacity && !AutoExpand)
            {//非自动扩展容量时，并且容量已满时，销毁对象
                disposeFn?.Invoke(poolable);
                return false;
            }
            else if (pool.Count >= MaxCapacity) //自动扩展容量时，并且容量已满时，发生溢出，这是我们不期望的，该情况下，记录错误并销毁对象
            {
                UnityEngine.Debug.LogError("缓存池溢出!请检查缓存操作是否正确!");
                disposeFn?.Invoke(poolable);
                return false;
            }

            // inPoolFn runs only for objects that are actually queued, never for refused ones.
            if (inPoolFn != null)
                inPoolFn(poolable);

            pool.Enqueue(poolable);
            return true;
        }

        public virtual T Get()
        {
            if (disposed)
                throw new ObjectDisposedException(GetType().FullName);

            // A freshly created object skips outPoolFn; only dequeued objects pass through it.
            // Without instantiateFn, an empty pool returns default, which is null for reference
            // types.
            if (pool.Count <= 0) //池空了，创建出默认出池的物体
            {
                if (instantiateFn != null)
                {
                    return instantiateFn();
                }
                else
                {
                    return default;
                }
            }
            else //返回池中的物体
            {
                var obj = pool.Dequeue();
                if (outPoolFn != null)
                    outPoolFn(obj);
                return obj;
            }
        }

        /// <summary>
        /// 清空池子，原有的对象都会被销毁
        /// </summary>
        public virtual void Purge()
        {
            if (disposed)
                throw new ObjectDisposedException(GetType().FullName);

            /*
             * 由于 MonoBehaviourPool是Mono类型，在这里的脚本中是不能被GC的
             * 无论如何清空池子，极端情况下可导致内存泄漏，具体如下例
             
             * 1.MonoBehaviourPool<MyClass>，new了一个Pool，容量为10
             * 2.然后创建10个不同的对象，并在使用后存入Pool中
             * 3.如果只用Queue.Clear断掉引用，Mono类型不会被GC回收

             * 总结：根本原因是Mono类型的对象在unity中不能被回收，需手动销毁
             */

            ClearPool();

            pool = new Queue<T>(); //直接新建一个pool
        }

        /// <summary>
        /// 释放对象。
        /// </summary>
        /// <param name="t">需要释放的对象</param>
        public void DisposeObject(T t)
        {
            // Calls disposeFn directly, without touching the queue or checking disposed; a null
            // disposeFn throws NullReferenceException here.
            disposeFn(t);
        }

        public void Dispose()
        {
            ClearPool();
            pool = null;
            disposed = true;
        }

        /// <summary>
        /// Without disposeFn, queued objects are not destroyed; Purge and Dispose then just drop
        /// them by replacing or nulling the queue.
        /// </summary>
        private void ClearPool()
        {
            if (disposeFn != null)
            {
                while (pool.Count > 0)
                {
                    var poollable = pool.Dequeue();
                    disposeFn(poollable);
                }
            }
        }
    }
}
