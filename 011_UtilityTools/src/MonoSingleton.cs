using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// A component that Ins finds in the scene, or creates on a new GameObject when there is none.
    /// An instance made from a prefab registers itself in Awake; a destroyed one is replaced on the
    /// next Ins.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _ins;

        public static T Ins
        {
            get
            {
                if (_ins == null)
                {
                    _ins = FindObjectOfType<T>();
                    if (_ins == null)
                    {
                        _ins = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return _ins;
            }
        }

        protected void Awake()
        {
            _ins = this as T;
            OnAwake();
        }

        protected virtual void OnAwake()
        {
        }

        protected void OnDestroy()
        {
            if (_ins == this) _ins = null;
            OnDestroying();
        }

        protected virtual void OnDestroying()
        {
        }
    }
}
