/*
 * Shows a message that fades in over 0.5 seconds, holds for 2, fades out over 0.5, then destroys
 * the toast. A new message waits for the end of the frame before the background width is set from
 * the text.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class ToastTip : MonoBehaviour
    {
        public CanvasGroup CanvasGroup;
        public TextMeshProUGUI Text;
        public RectTransform Bg;
        [Header("左右预留空间大小")]
        public float LeftWidthSize;

        private Tweener _tweener;

        private string _message = "";
        
        public void Play(string message)
        {
            CanvasGroup.alpha = 0;
            Text.text = message;
            if (_message == message)
            {
                Play();
            }
            else
            {
                MonoBehaviourExtension.InvokeWaitForEndOfFrame(this, () =>{
                    // The width is (measured text + LeftWidthSize) / 0.6, so a GetWeight of 300
                    // with LeftWidthSize 60 gives 600.
                    Bg.SetWidth((Text.GetWeight() + LeftWidthSize) / 0.6f);
                    Play();
                });
            }

            _message = message;
        }

        private void Play()
        {
            // _tweener holds whichever stage is running, so a repeat call cancels either the
            // fade-in or the delayed fade-out and restarts from alpha 0.
            _tweener?.Kill();
            _tweener = CanvasGroup.DOFade(1, 0.5f).OnComplete(() =>
            {
                _tweener = CanvasGroup.DOFade(0, 0.5f).SetDelay(2).OnComplete(() =>
                {
                    Destroy(gameObject);
                });
            });
        }
    }
}
