/*
 * Drives the login panel: close, privacy-policy and user-agreement buttons, a toggle between the
 * code and password boxes, and a handler for the platform's login reply. Callers chain OnSuccess
 * and OnFailure and call SetPhone. The reply arrives through NotificationManager under
 * CallBackType.登录. Code 1 saves the phone, destroys the panel and passes the raw JSON to the
 * success callback, and any other code shows the reply's msg as a toast and keeps the panel open.
 * ParentCenterModel.ButtonState acts as a shared lock that ignores presses while an animation
 * runs.
 */
using System;
using Talmenix.Uno;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.Events;

namespace UtilityTools.Project.Base
{
    public class Login : MonoSingleton<Login>
    {
        [Header("关闭按钮")]
        public GameObject CloseButton;

        [Header("隐私政策")]
        public GameObject SecretButton;

        [Header("用户协议")]
        public GameObject UserButton;

        [Header("验证码登录框")]
        public GameObject CodeBox;

        [Header("密码登录框")]
        public GameObject PasswordBox;

        [Header("容器")]
        public Transform Container;

        private bool _state;

        private string _phone;
        private Action<string> _success;
        private Action _failure;

        public void Start()
        {
            CloseButton.AddDownEvent().SetAction(DownCloseButton);
            SecretButton.AddDownEvent().SetAction(DownSecretButton);
            UserButton.AddDownEvent().SetAction(DownUserButton);

            // OnDestroy removes this listener, so a destroyed panel no longer receives replies.
            NotificationManager<CallBackType, string>.Instance.AddEventListener(CallBackType.登录, CallBack);
        }

        public Login OnSuccess(Action<string> action)
        {
            _success = action;
            return this;
        }

        public Login OnFailure(Action action)
        {
            _failure = action;
            return this;
        }

        public void SetPhone(string phone)
        {
            _phone = phone;
        }

        private void DownUserButton(GameObject obj, DownEvent downevent)
        {
            PlatformInteractive.OpenUserAgreement();
        }

        private void DownSecretButton(GameObject obj, DownEvent downevent)
        {
            PlatformInteractive.OpenPrivacyAgreement();
        }

        private void DownCloseButton(GameObject obj, DownEvent downevent)
        {
            DownButton(obj, () =>
            {
                // Closing destroys the panel before the failure callback runs, so the callback
                // sees it as gone.
                Destroy(gameObject);

                _failure?.Invoke();
            });
        }

        private void CallBack(CallBackType type, string data)
        {
            // A reply arrived, so the pending timeout and the loading indicator are cleared before
            // the result is examined.
            Timeout.CloseListener();
            CommonUI.Instance.Destroy<NetWorkLoading>();

            var jsonData = JsonMapper.ToObject(data);

            if (int.Parse(jsonData["code"].ToString()) == 1)
            {
                PlatformInteractive.ShowToast("登录成功");

                // SetPhone must have been called before the reply arrives, or the stored phone
                // becomes null.
                ParentCenterModel.SavePhone(_phone);

                Destroy(gameObject);

                _success?.Invoke(data);
            }
            else
            {
                PlatformInteractive.ShowToast(jsonData["msg"].ToString());
            }
        }

        protected void DownButton(GameObject obj, Action action)
        {
            // While ButtonState is false, further presses are ignored. The PlayScale completion
            // resets it, so the action runs only after the scale animation ends.
            if (!ParentCenterModel.ButtonState)
            {
                return;
            }

            ParentCenterModel.ButtonState = false;

            obj.transform.PlayScale(() =>
            {
                ParentCenterModel.ButtonState = true;

                action?.Invoke();
            });
        }

        public void SwitchBox()
        {
            if (!ParentCenterModel.ButtonState)
            {
                return;
            }

            MonoSingleton<AudioManager>.Ins.PlayCommonClick();
            ParentCenterModel.ButtonState = false;
            // _state starts false, so the first call hides the code box and shows the password
            // box; each later call swaps them.
            CodeBox.SetActive(_state);
            PasswordBox.SetActive(!_state);
            _state = !_state;
            // The container's X scale is set to 0 and tweened to 1 over 0.5 s with a bounce; the
            // lock is released only when the tween completes.
            Container.SetLocalScaleX(0);

            Container.DOScaleX(1, 0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
                {
                    ParentCenterModel.ButtonState = true;
                }
            );
        }

        private void OnDestroy()
        {
            NotificationManager<CallBackType, string>.Instance.RemoveEventListener(CallBackType.登录, CallBack);
        }

        private void OnApplicationPause(bool isPause)
        {
            // On resume, if the network is reachable, the no-network tip is removed.
            if (!isPause && NetWorkUtility.IsNetworkReachability)
            {
                CommonUI.Instance.DestroyNoNetWorkTip();
            }
        }
    }
}
