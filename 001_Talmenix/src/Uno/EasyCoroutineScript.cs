using System;
using System.Collections;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// Runs one coroutine for EasyCoroutine. The script is pooled, so every Run takes a new ID.
    /// </summary>
    public class EasyCoroutineScript : MonoBehaviour
    {
        private static uint _lastID;

        public IEnumerator targetCoroutine;
        /// <summary>
        /// A WeakReference to the owner; the coroutine counts as dead once the owner is gone.
        /// </summary>
        public object refObject;

        public uint ID { get; private set; }
        public bool IsRunning { get; private set; }

        private Coroutine _coroutine;

        public void Run()
        {
            ID = ++_lastID;
            IsRunning = true;
            _coroutine = StartCoroutine(RunTarget());
        }

        private IEnumerator RunTarget()
        {
            yield return targetCoroutine;
            IsRunning = false;
        }

        public void Enable()
        {
            enabled = true;
        }

        /// <summary>
        /// Stops the coroutine and lets go of it and its owner.
        /// </summary>
        public void Disable()
        {
            if (_coroutine != null) StopCoroutine(_coroutine);
            _coroutine = null;
            IsRunning = false;
            targetCoroutine = null;
            refObject = null;
            enabled = false;
        }

        public bool IsAlive()
        {
            var target = (refObject as WeakReference)?.Target;
            if (target == null) return false;
            var unityObject = target as UnityEngine.Object;
            return ReferenceEquals(unityObject, null) || unityObject != null;
        }
    }
}
