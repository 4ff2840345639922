using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// A component singleton whose subclass decides how it is made; the waking component becomes
    /// _instance, and Kill destroys its GameObject.
    /// </summary>
    public abstract class LegitSingletonBase<T> : MonoBehaviour where T : LegitSingletonBase<T>
    {
        protected static T _instance;

        protected void Awake()
        {
            _instance = (T)this;
            OnAwake();
        }

        protected virtual void OnAwake()
        {
        }

        protected void OnDestroy()
        {
            if (_instance == this) _instance = null;
        }

        public static void Kill()
        {
            if (_instance) Destroy(_instance.gameObject);
            _instance = null;
        }
    }
}
