/*
 * Runs a one-shot wait on a throwaway GameObject. Create spawns an object with this component, and
 * Do stores the callback and starts a coroutine. The coroutine waits on an AsyncOperation or a
 * nested IEnumerator, invokes the callback, then destroys the object. Start marks the object
 * DontDestroyOnLoad, so a wait can outlive the scene change it is watching, such as the loads
 * started by SceneResourcesManager.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Talmenix.Uno.AssetBundleManager
{
    public class CoroutineExecutor : MonoBehaviour
    {
        public Action DoneCallback;

        void Start()
        {
            DontDestroyOnLoad(transform.gameObject);
        }

        private void Do(AsyncOperation ao, Action callback)
        {
            DoneCallback = callback;
            StartCoroutine(_WaitForDone(ao));
        }

        private IEnumerator _WaitForDone(AsyncOperation ao)
        {
            if (ao != null)
            {
                // Polls once per frame until the operation reports done; a null operation skips
                // straight to the callback.
                while (!ao.isDone) { yield return 1; }
            }
            
            if (DoneCallback != null)
            {
                DoneCallback();
            }
            // Each Create builds a fresh object, so destroying it here ends this wait without
            // touching any other executor's DoneCallback.
            Destroy(this.gameObject);
            yield return 0;
        }

        private void Do(IEnumerator routine, Action callback)
        {
            DoneCallback = callback;
            StartCoroutine(_WaitForDone(routine));
        }

        private IEnumerator _WaitForDone(IEnumerator routine)
        {
            if (routine != null)
            {
                // Yielding the routine lets Unity run it as a nested coroutine and resume here
                // only after it completes.
                yield return routine;
            }

            if (DoneCallback != null)
            {
                DoneCallback();
            }
            Destroy(this.gameObject);
            yield return 0;
        }

        public static void Create(AsyncOperation ao, Action callback)
        {
            var exec = new GameObject().AddComponent<CoroutineExecutor>();
            if (exec != null)
            {
                exec.Do(ao, callback);
            }
        }

        public static void Create(IEnumerator routine, Action callback)
        {
            var exec = new GameObject().AddComponent<CoroutineExecutor>();
            if (exec != null)
            {
                exec.Do(routine, callback);
            }
        }
    }
}
