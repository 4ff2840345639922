/*
 * No-network popup that destroys itself after 10 seconds, as soon as polling every 0.1 seconds
 * finds the network reachable, or when the close button's scale effect ends. The settings button
 * opens system settings and leaves the popup up. Destruction runs the OnClose callback through
 * BaseBoxTip.
 */
using System.Collections;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class NoNetWorkTip : BaseBoxTip
    {
        [Header("设置按钮")]
        public GameObject SetButton;
        [Header("关闭按钮")]
        public GameObject CloseButton;

        private bool _isClickButton = false;
        void Awake()
        {
            SetButton.AddComponent<DownEvent>().SetAction(DownSetButton);
            CloseButton.AddComponent<DownEvent>().SetAction(DownCloseButton);
            this.InvokeWaitForSeconds(Close, 10);
            StartCoroutine(CheckNetWork());
        }

        /// <summary>
        /// The loop ends with the object, because Unity stops a MonoBehaviour's coroutines when it
        /// is destroyed.
        /// </summary>
        private IEnumerator CheckNetWork()
        {
            while (true)
            {
                if (NetWorkUtility.IsNetworkReachability)
                {
                    Close();
                    break;
                }
                yield return Yielders.GetWaitForSeconds(0.1f);
            }
        }
        
        private void DownSetButton(GameObject obj, DownEvent downevent)
        {
            _isClickButton = true;
            OpenSettings();
        }

        private void DownCloseButton(GameObject obj, DownEvent downevent)
        {
            _isClickButton = true;
            ButtonEffect.PlayScale(obj.transform,Close);
        }

        private void Close()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Only forwards to the base, so the registered close callback still runs.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
