/*
 * Shows download progress as an image fill and a rounded percentage, with one message copied into
 * two text fields. A close button plays a scale effect, runs the stored failure callback and hides
 * the tip without destroying it.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UtilityTools.Project.Base
{
    public class DownloadProgressTip : MonoBehaviour
    {
        [Header("进度图片")] public Image ProgressImage;

        [Header("进度文本")] public TextMeshProUGUI ProgressText;

        [Header("内容文本")] public TextMeshProUGUI ContentText1;

        [Header("内容文本")] public TextMeshProUGUI ContentText2;

        [Header("关闭按钮")] public GameObject CloseButton;

        private Action _failureAction;

        /// <summary>
        /// Starts at 0% with an empty package name, so the tip is usable before CommonUI sets the
        /// real name.
        /// </summary>
        private void Awake()
        {
            CloseButton.AddComponent<DownEvent>().SetAction(DownCloseButton);
            OnUpdate(0);
            SetContentTip();
        }

        private void DownCloseButton(GameObject obj, DownEvent downevent)
        {
            ButtonEffect.PlayScale(obj.transform, () =>
            {
                _failureAction?.Invoke();
                gameObject.SetActive(false);
            }, null, 1.25f, 0.12f);
        }

        public void SetContentTip(string packageName = "")
        {
            var content = "正在下载" + packageName + "资源。";
            ContentText1.text = content;
            ContentText2.text = content;
        }
        
        /// <summary>
        /// p is a fraction: 0.456 fills 45.6% of the image and the "0" format shows "46%".
        /// </summary>
        public void OnUpdate(float p)
        {
            ProgressImage.fillAmount = p;
            ProgressText.text = (p * 100).ToString("0") + "%";
        }

        public void OnFailure(Action action)
        {
            _failureAction = action;
        }
    }
}
