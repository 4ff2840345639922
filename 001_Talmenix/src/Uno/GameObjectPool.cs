/*
 * Pools Unity GameObjects on top of ObjectPool, supplying the create and destroy delegates and
 * toggling active state as objects enter and leave. Pooled objects are parented under a lazily
 * created container object. The container only exists in the editor or for cross-scene pools;
 * otherwise pooled objects are detached to the scene root. A cross-scene container is marked
 * DontDestroyOnLoad, so it and its pooled children survive scene loads.
 */
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// 对象容器（池）
    /// </summary>
    public class GameObjectPool : ObjectPool<GameObject>
    {
        /// <summary>
        /// 是否跨场景
        /// </summary>
        public bool CrossScenePool { get; private set; }

        private string _name;
        private GameObject _containerObj;
        /// <summary>
        /// Returns null outside the editor when the pool is not cross-scene, and callers use that
        /// null to skip parenting. Because Unity's == reports a destroyed object as null, a
        /// destroyed container is recreated on the next call.
        /// </summary>
        private GameObject GetContainer()
        {
            if (_containerObj == null)
            {
                if (Application.isEditor || CrossScenePool)
                {
                    _containerObj = new GameObject(_name ?? "[GameObjectPool]");
                    // Presizes the container's transform hierarchy for Capacity children, the size
                    // the pool expects to hold.
                    _containerObj.transform.hierarchyCapacity = Capacity;

                    if (CrossScenePool)
                    {
                        Object.DontDestroyOnLoad(_containerObj);
                    }
                }
            }
            return _containerObj;
        }

        /// <summary>
        /// 对象池的构造方法
        /// </summary>
        /// <param name="crossScenePool">是否跨场景</param>
        /// <param name="capacity">对象池的容量</param>
        public GameObjectPool(bool crossScenePool, string name = null, int capacity = 20, int maxCapacity = 500)
            : base(capacity, maxCapacity)
        {
            _name = name;
            // Routes the base pool's delegates to the virtual methods, so subclasses change
            // creation and destruction by overriding them.
            instantiateFn = CreateGameObject;
            disposeFn = DestroyGameObject;
            CrossScenePool = crossScenePool;
        }

        protected virtual GameObject CreateGameObject()
        {
            return new GameObject();
        }

        protected virtual void DestroyGameObject(GameObject gameObject)
        {
            Object.Destroy(gameObject);
        }

        /// <summary>
        /// Only objects the base accepted are deactivated and reparented; a rejected one has
        /// already been destroyed through disposeFn.
        /// </summary>
        public override bool Set(GameObject poolable)
        {
            var result = base.Set(poolable);

            if (result)
            {
                poolable.SetActive(false);
                if (GetContainer() != null)
                {
                    poolable.transform.SetParent(_containerObj.transform);
                    return result;
                }
                poolable.transform.SetParent(null);
                return result;
            }
            return result;
        }

        public override GameObject Get()
        {
            var result = base.Get();
            result.SetActive(true);
            if (GetContainer() != null)
            {
                // Detaches the object from the container so it no longer moves or is kept with the
                // pool's hierarchy.
                result.transform.SetParent(null);
            }
            return result;
        }

        /// <summary>
        /// Lets a caller supply its own container, but only under the same conditions in which
        /// GetContainer would create one; otherwise the call is ignored.
        /// </summary>
        public void SetContainer(GameObject obj)
        {
            if (Application.isEditor || CrossScenePool)
            {
                _containerObj = obj;
            }
        }
    }
}
