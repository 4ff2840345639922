using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// A component singleton made on first use: Ins creates a GameObject named after T and adds T
    /// to it (again after the old one was destroyed).
    /// </summary>
    public abstract class LazyMonoSingleton<T> : MonoBehaviour where T : LazyMonoSingleton<T>
    {
        private static T _ins;

        public static T Ins
        {
            get
            {
                if (_ins == null) new GameObject(typeof(T).Name).AddComponent<T>();
                return _ins;
            }
        }

        protected void Awake()
        {
            _ins = (T)this;
            OnAwake();
        }

        protected virtual void OnAwake()
        {
        }
    }
}
