/*
 * Runs the puzzle scene's top UI: the back button, the coin display, and the level-complete effect
 * with its music. On awake it wires up the back button and subscribes to notification events that
 * show or hide the coin UI. It then refreshes the coin count and leaves the UI hidden with
 * auto-hide on. SetCompleteEffectActive switches between level music and celebration music. It
 * also starts or stops a repeating replay of the completion effect, which is held by this
 * GameObject's GameObjectInfo.
 */
using System;
using UtilityTools;
using UnityEngine;
using Talmenix.Uno;
using UtilityTools.Project.Base;
using Random = UnityEngine.Random;

namespace MathStartNum
{
    public class PuzzleUIController : UtilityTools.MonoSingleton<PuzzleUIController>
    {
        /// <summary>
        /// 金币UI
        /// </summary>
        public CoinUI CoinUI;

        /// <summary>
        /// 左上角返回UI
        /// </summary>
        public GameObject Back;

        /// <summary>
        /// 摄影头引用
        /// </summary>
        public Camera UICamera;

        /// <summary>
        /// 存储拼图过关特效的引用
        /// </summary>
        private GameObjectInfo _effectObjInfo;
        
        protected override void OnAwake()
        {
            base.OnAwake();
            // The completion effect is looked up by its description through this component, so the
            // component must sit on the same GameObject.
            _effectObjInfo = GetComponent<GameObjectInfo>();
            Back.AddClickEvent().SetAction((obj, data) =>
            {
                // The click plays a scale animation first; completion is checked and the scene is
                // loaded only inside its callback.
                ButtonEffect.PlayScale(Back.transform
                    , () =>
                    {
                        PuzzleEndShow.Ins.CheckComplete();
                        SM.LoadScene(SceneName.PuzzleEditor, SceneName.PuzzleEntrance);
                    });
            });
            NotificationManager<string>.Instance.AddEventListener(DataDesc.CoinData, _ => { UpdateCoin(); });
            // The show-mask and show-coin events both show the coins and turn auto-hide off so
            // they stay visible; the hide events below reverse both steps.
            NotificationManager<string>.Instance.AddEventListener(NotificationEvent.PuzzleShowMaskUI.ToString(),
                _ =>
                {
                    CoinUI.SetActive(true);
                    CoinUI.SetAutoHide(false);
                });
            NotificationManager<string>.Instance.AddEventListener(NotificationEvent.PuzzleShowCoinUI.ToString(),
                _ =>
                {
                    CoinUI.SetActive(true);
                    CoinUI.SetAutoHide(false);
                });
            NotificationManager<string>.Instance.AddEventListener(NotificationEvent.PuzzleHideMaskUI.ToString(),
                _ =>
                {
                    CoinUI.SetActive(false);
                    CoinUI.SetAutoHide(true);
                });
            NotificationManager<string>.Instance.AddEventListener(NotificationEvent.PuzzleHideCoinUI.ToString(),
                _ =>
                {
                    CoinUI.SetActive(false);
                    CoinUI.SetAutoHide(true);
                });
            UpdateCoin();
            CoinUI.SetActive(false);
            // Starts hidden, with auto-hide on and its Time set to 5.
            CoinUI.SetAutoHide(true).Time = 5;
        }

        /// <summary>
        /// 更新金币显示
        /// </summary>
        public void UpdateCoin()
        {
            CoinUI.UpdateCoin(CoinModel.Ins.Num);
        }

        /// <summary>
        /// 显示结算特效
        /// </summary>
        public void ShowCompleteEffect()
        {
            const float completeDelayTime = 2;
            // Switching the effect off and then on restarts it. Rescheduling itself every 2
            // seconds keeps it replaying until SetCompleteEffectActive(false) cancels the invoke.
            _effectObjInfo.GetInfoByDesc("结算特效").SetActive(false);
            _effectObjInfo.GetInfoByDesc("结算特效").SetActive(true);
            Invoke(nameof(ShowCompleteEffect), completeDelayTime);
        }

        /// <summary>
        /// 设置过关特效活动状态 通关时 背景音乐发生改变
        /// </summary>
        /// <param name="isActive"></param>
        public void SetCompleteEffectActive(bool isActive = true)
        {
            _effectObjInfo.GetInfoByDesc("结算特效").SetActive(isActive);
            if (isActive)
            {
                //播放音效
                AudioManager.Ins.PlaySound(AudioKeys.Sound.sfxSZBB01007, AudioPlayMode.OneShot);
                //更改音乐
                AudioManager.Ins.DestroyAudio(AudioKeys.BGM.bgmSZBB003);//销毁关卡的音乐
                AudioManager.Ins.PlayBGM(AudioKeys.BGM.bgmSZBB004,AudioPlayMode.Single);//播放庆祝的音乐

                Invoke(nameof(ShowCompleteEffect), 2f);
            }
            else
            {
                // Reverses the true branch: celebration music goes back to level music, the replay
                // loop is cancelled, and the effect is hidden.
                AudioManager.Ins.DestroyAudio(AudioKeys.BGM.bgmSZBB004);
                AudioManager.Ins.PlayBGM(AudioKeys.BGM.bgmSZBB003,AudioPlayMode.Single);
                CancelInvoke(nameof(ShowCompleteEffect));
                _effectObjInfo.GetInfoByDesc("结算特效").SetActive(false);
            }
        }
    }
}
