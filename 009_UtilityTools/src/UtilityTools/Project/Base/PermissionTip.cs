/*
 * Permission popup that shows one message in both a plain and a glow label. It closes itself after
 * 10 seconds or after the close button's scale effect, and the settings button opens system
 * settings without closing it.
 */
using TMPro;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class PermissionTip : BaseBoxTip
    {
        [Header("设置按钮")]
        public GameObject SetButton;
        [Header("关闭按钮")]
        public GameObject CloseButton;
        [Header("提示文本")]
        public TextMeshProUGUI Text1;
        [Header("提示发光文本")]
        public TextMeshProUGUI Text2;

        void Awake()
        {
            SetButton.AddComponent<DownEvent>().SetAction(DownSetButton);
            CloseButton.AddComponent<DownEvent>().SetAction(DownCloseButton);
            this.InvokeWaitForSeconds(Close, 10);
        }

        private void DownSetButton(GameObject obj, DownEvent downevent)
        {
            OpenSettings();
        }

        /// <summary>
        /// Returns this so that callers can chain it where the tip is created.
        /// </summary>
        public PermissionTip SetTipContent(string content)
        {
            Text1.text = content;
            Text2.text = content;
            return this;
        }
        
        private void DownCloseButton(GameObject obj, DownEvent downevent)
        {
            ButtonEffect.PlayScale(obj.transform,Close);
        }

        private void Close()
        {
            Destroy(gameObject);
        }
    }
}
