/*
 * Runs a three-step check. Awake picks three entries from the ten-entry _bigNumbers table and
 * shows them, then links ten digit buttons and a close button. Each press compares the button's
 * entry with the next expected one. A match reveals that slot and moves on; a miss shakes the
 * current slot. After the third match the panel waits 0.5 s, runs the success callback and
 * destroys itself. Close runs the failure callback and destroys it. _isCanClick blocks input while
 * a press is handled and after the check ends.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class ParentVerification : MonoBehaviour
    {
        [Header("10个选择数字")] public List<GameObject> Numbers;
        [Header("三个验证数字")] public List<Transform> VerificationNumbers;
        [Header("关闭按钮")] public GameObject CloseButton;
        [Header("抖动曲线")] public AnimationCurve Shake;
        [Header("流量文本")] public TextMeshProUGUI FlowText;

        /// <summary>
        /// Indexed by digit, so each Numbers object name must parse as 0 to 9. A button named "7"
        /// is checked against entry 7.
        /// </summary>
        private readonly string[] _bigNumbers = { "零", "壹", "贰", "叁", "肆", "伍", "陆", "柒", "捌", "玖" };
        private readonly string[] _randomThreeNumbers = new string[3];

        /// <summary>
        /// Slot currently being answered; reaching 3 ends the check.
        /// </summary>
        private int _index;
        private bool _isCanClick = true;
        private Tweener _shakeTweener;

        private void Awake()
        {
            for (var i = 0; i < 3; i++)
            {
                _randomThreeNumbers[i] = _bigNumbers.GetRandom();
                // Child 0 of each slot shows the expected entry until it is answered; child 1 is
                // revealed on a match.
                VerificationNumbers[i].GetChild(0).GetComponentInChildren<TextMeshProUGUI>().text = _randomThreeNumbers[i];
            }

            foreach (var number in Numbers)
            {
                var downEvent = number.AddComponent<DownEvent>();
                downEvent.SetAction(DownNumber);
            }

            CloseButton.AddComponent<DownEvent>().SetAction(DownCloseButton);
        }

        private Action _successAction;
        private Action _failureAction;
        
        public void AddAction(Action successAction, Action failureAction)
        {
            _successAction = successAction;
            _failureAction = failureAction;
        }

        /// <summary>
        /// Null, empty and every value other than "0" give the same text; "0" blanks it and moves
        /// its parent.
        /// </summary>
        public void SetFlow(string flow)
        {
            if (string.IsNullOrEmpty(flow))
            {
                FlowText.text = "允许小豚识字使用流量下载";
            }
            else if (flow == "0")
            {
                FlowText.text = "";
                FlowText.transform.parent.SetLocalPosition("非下载");
            }
            else
            {
                FlowText.text = "允许小豚识字使用流量下载";
            }
        }

        private void DownNumber(GameObject obj, DownEvent downevent)
        {
            // Cleared before checking. ChoseWrong and a non-final ChoseRight set it back; the
            // final match leaves it false until the panel is destroyed.
            if (!_isCanClick) return;
            _isCanClick = false;
            ButtonEffect.PlayScale(obj.transform, null, null, 1.1f, 0.12f);
            if (_bigNumbers[int.Parse(obj.name)] == _randomThreeNumbers[_index])
            {
                ChoseRight();
            }
            else
            {
                ChoseWrong();
            }
        }

        private void ChoseRight()
        {
            _shakeTweener?.Kill();
            // Stops any shake and zeroes the rotation, so a slot answered mid-shake ends upright.
            VerificationNumbers[_index].localEulerAngles = Vector3.zero;
            VerificationNumbers[_index].GetChild(0).gameObject.SetActive(false);
            var trans = VerificationNumbers[_index].GetChild(1);
            trans.gameObject.SetActive(true);
            trans.GetComponentInChildren<TextMeshProUGUI>().text = _randomThreeNumbers[_index];
            // Two Yoyo loops scale up to 1.2 and back, 0.24 s in all.
            trans.DOScale(Vector3.one * 1.2f, 0.12f).SetLoops(2, LoopType.Yoyo);
            _index++;
            if (_index >= 3)
            {
                this.InvokeWaitForSeconds(() =>
                {
                    _successAction?.Invoke();
                    Destroy(gameObject);
                }, 0.5f);
            }
            else
            {
                _isCanClick = true;
            }
        }

        private void ChoseWrong()
        {
            _isCanClick = true;
            _shakeTweener?.Kill();
            // Moves n from 0 to 1 over 0.45 s and rotates the current slot on z by 100 × Shake(n)
            // degrees.
            _shakeTweener = DOVirtual.Float(0f, 1f, 0.45f, (n) =>
            {
                VerificationNumbers[_index].localEulerAngles = new Vector3(0, 0, 100 * Shake.Evaluate(n));
            });
        }

        /// <summary>
        /// Ignored while a press is handled. The failure callback runs after the 1.25× scale effect
        /// ends.
        /// </summary>
        private void DownCloseButton(GameObject obj, DownEvent downevent)
        {
            if (!_isCanClick) return;
            _isCanClick = false;
            ButtonEffect.PlayScale(obj.transform, () =>
            {
                _failureAction?.Invoke();
                Destroy(gameObject);
            }, null, 1.25f, 0.12f);
        }
    }
}
