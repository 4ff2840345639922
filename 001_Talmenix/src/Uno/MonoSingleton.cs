using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// A component that registers itself as the one instance when it wakes. Ins stays null until
    /// such a component exists, and goes back to null when it is destroyed.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Ins { get; private set; }

        protected void Awake()
        {
            Ins = this as T;
            OnAwake();
        }

        protected virtual void OnAwake()
        {
        }

        protected void OnDestroy()
        {
            if (Ins == this) Ins = null;
            OnDestroying();
        }

        protected virtual void OnDestroying()
        {
        }
    }
}
