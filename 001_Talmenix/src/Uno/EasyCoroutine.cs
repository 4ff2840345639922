/*
 * Runs coroutines on pooled EasyCoroutineScript components from one persistent singleton object
 * and tracks each running script in _items. Starting a coroutine takes a script from the pool,
 * ties it to a reference object through a WeakReference and returns the script's ID. Stopping by
 * reference or by ID, and the sweep in Update once a run has finished or is no longer alive, each
 * remove the entry and return the script to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
namespace Talmenix.Uno
{
    public class EasyCoroutine : LazyMonoSingleton<EasyCoroutine>
    {
        MonoBehaviourPool<EasyCoroutineScript> _pool;
        GameObject _generalRefObj;	//通用引用对象

        /// <summary>
        /// Subscribes first and then calls the handler once directly, so _generalRefObj exists
        /// before any coroutine starts and is replaced on every change of the active scene.
        /// </summary>
        protected override void OnAwake()
        {
            SceneManager.activeSceneChanged += OnSceneChanged;
            OnSceneChanged(default(Scene), default(Scene));

            _pool = new MonoBehaviourPool<EasyCoroutineScript>(gameObject,
                (EasyCoroutineScript s) => { s.Disable(); },
                (EasyCoroutineScript s) => { s.Enable(); },
                10,20
            );
            gameObject.name = "[EasyCoroutine]";
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
        }

        void OnSceneChanged(Scene arg0, Scene arg1)
        {
            _generalRefObj = new GameObject("TimerSystemRefObj");
            // HideAndDontSave keeps this default reference object hidden from the hierarchy and
            // out of saved scenes.
            _generalRefObj.hideFlags = UnityEngine.HideFlags.HideAndDontSave;
        }

        /// <summary>
        /// 新增一个协程，并提供一个引用对象，当这个引用对象被重置或引用对象被销毁（ReferenceObject.destroyed == true)，则终止该协程
        /// </summary>
        /// <returns>返回当前协程的ID，可以使用此ID来终止协程</returns>
        public uint StartCoroutine(IEnumerator coroutine, UnityEngine.Object refObj)
        {
            return StartCoroutinePrivate(refObj, coroutine);
        }
        /// <summary>
        /// 新增一个协程，并提供一个引用对象，当这个引用对象被重置或引用对象被销毁（ReferenceObject.destroyed == true)，则终止该协程
        /// </summary>
        /// <returns>返回当前协程的ID，可以使用此ID来终止协程</returns>
        [Obsolete("因为refObj无法被内存回收，会引起内存泄漏，请勿使用此方法")]
        public uint StartCoroutine(object refObj, IEnumerator coroutine)
        {
            return StartCoroutinePrivate(refObj, coroutine);
        }

        /// <summary>
        /// 新增一个协程，
        /// </summary>
        /// <returns>返回当前协程的ID，可以使用此ID来终止协程</returns>
        private uint StartCoroutinePrivate(object refObj, IEnumerator coroutine)
        {
            // 对象为空时默认一个通用引用对象
            if (refObj == null)
            {
                // A null reference is replaced by the shared object made in OnSceneChanged, so
                // every WeakReference starts with a non-null target.
                refObj = _generalRefObj;
            }

            EasyCoroutineScript script = _pool.Get();
            script.targetCoroutine = coroutine;
            // A WeakReference, so tracking a coroutine does not keep its reference object from
            // being garbage-collected.
            script.refObject = new WeakReference(refObj);
            script.Run();

            _items.Add(script);
            return script.ID;
        }

        public void StopCoroutine(object refObj)
        {
            // Walking backwards lets RemoveAt drop entries without skipping the next one. Targets
            // are compared by reference and every match is stopped, so all coroutines started with
            // the same object end together; passing null only matches entries whose target has
            // already been collected.
            int i = _items.Count;
            while (i-- > 0)
            {
                WeakReference weakRef = _items[i].refObject as WeakReference;
                if (weakRef != null && weakRef.Target == refObj)
                {
                    EasyCoroutineScript script = _items[i];
                    _items.RemoveAt(i);
                    _pool.Set(script);
                }
            }
        }


        /// <summary>
        /// Keeps scanning after a match, so every entry carrying this ID is released.
        /// </summary>
        public void StopCoroutine(uint id)
        {
            int i = _items.Count;
            while (i-- > 0)
            {
                if (_items[i].ID == id)
                {
                    EasyCoroutineScript script = _items[i];
                    _items.RemoveAt(i);
                    _pool.Set(script);
                }
            }
        }


        /// <summary>
        /// Each call sweeps _items from back to front and returns to the pool any script that is no
        /// longer alive or no longer running.
        /// </summary>
        public void Update()
        {
            int i = _items.Count;
            while (i-- > 0)
            {
                if (!_items[i].IsAlive())
                {
                    EasyCoroutineScript script = _items[i];
                    _items.RemoveAt(i);
                    _pool.Set(script);
                    continue;
                }

                if (!_items[i].IsRunning)
                {
                    EasyCoroutineScript script = _items[i];
                    _items.RemoveAt(i);
                    _pool.Set(script);
                    continue;
                }
            }
        }

        /// <summary>
        /// Scripts currently handed out by the pool; an entry is removed from this list immediately
        /// before its script goes back through _pool.Set.
        /// </summary>
        readonly List<EasyCoroutineScript> _items = new List<EasyCoroutineScript>();
    }
}
