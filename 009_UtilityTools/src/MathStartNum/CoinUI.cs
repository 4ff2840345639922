/*
 * Displays the saved flower count from CoinModel and animates a copy of a flower flying between a
 * screen point and the Flower icon. Awake caches the GameObjectInfo and the parent canvas camera,
 * and every screen-to-world conversion uses that camera, so the fly methods need Awake to have
 * run. FlyToFlowers adds one to CoinModel, replays the trail effect and refreshes the text only
 * when the flight ends. FlyFormFlowers flies the other way and does not touch the count.
 */
using System;
using Talmenix.Uno.Lib;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UtilityTools;
using UtilityTools.Project.Base;
using Object = UnityEngine.Object;

namespace MathStartNum
{
    /// <summary>
    /// 金币显示
    /// </summary>
    public class CoinUI : MonoBehaviour
    {
        public TextMeshProUGUI CoinText;
        public GameObject Flower;
        public GameObject FlowerToFly;

        private GameObjectInfo _gameObjectInfo;
        private AutoHide _autoHide;
        
        Camera UICamera;

        private void Awake()
        {
            _gameObjectInfo = GetComponent<GameObjectInfo>();
            // The canvas camera converts between screen and world space for the icon and the
            // flying copy, so a Canvas must sit above this object.
            UICamera = GetComponentInParent<Canvas>().worldCamera;
        }

        private void Start()
        {
            UpdateCoin(CoinModel.Ins.Num);
        }

        public AutoHide SetAutoHide(bool isHide)
        {
            // AutoHide is added only when hiding is requested, so calling with false before that
            // returns null; once added, its Time is 5.
            if (_autoHide == null && isHide)
            {
                _autoHide = transform.GetOrAddComponent<AutoHide>();
                _autoHide.Time = 5;
            }

            if (_autoHide != null)
            {
                if (isHide)
                {
                    _autoHide.StartHide();
                }
                else
                {
                    _autoHide.StopHide();
                }
            }
            
            return _autoHide;
        }

        public void SetAddEffect(bool isActive)
        {
            // Switching the effect off and then on restarts it even when it is already showing.
            _gameObjectInfo.GetInfoByDesc("小红花拖尾特效").SetActive(false);
            _gameObjectInfo.GetInfoByDesc("小红花拖尾特效").SetActive(true);
        }

        private void OnDisable()
        {
            _gameObjectInfo.GetInfoByDesc("小红花拖尾特效").SetActive(false);
        }

        public void SetActive(bool isActive)
        {
            UIUtility.SetUIActive(gameObject, isActive);
        }

        public void UpdateCoin(int num)
        {
            // Only the display is capped: 123456 shows as 99999, and CoinModel keeps its own
            // value.
            var max = 99999;
            if (num > max)
            {
                num = max;
            }
            CoinText.text = num.ToString();
        }

        public void FlyToFlowers(Vector2 screenPos, Action endAction)
        {
            FlyToScreenPos(screenPos, UICamera.WorldToScreenPoint(Flower.transform.position), () =>
            {
                CoinModel.Ins.Add(1);
                SetAddEffect(true);
                UpdateCoin(CoinModel.Ins.Num);
                
                endAction?.Invoke();
                
            });
            
        }
        
        public void FlyFormFlowers(Vector2 screenPos, Action endAction)
        {
            FlyToScreenPos(UICamera.WorldToScreenPoint(Flower.transform.position), screenPos, endAction);
        }

        private void FlyToScreenPos(Vector2 from, Vector2 to, Action endAction)
        {
            SetActive(true);
            GameObject flower = Object.Instantiate(FlowerToFly, transform.parent);
            flower.SetActive(true);
            UIUtility.SetUIPosition( from, flower.GetComponent<RectTransform>(), UICamera);
            
            // The Vector2 target becomes a Vector3 with z 0 before the conversion.
            Vector3 toPos = UICamera.ScreenToWorldPoint(to);
            
            Vector3 axis = Vector3.up;
            AudioManager.Ins.PlaySound(AudioKeys.Sound.sfxSZBB00008);
            // On arrival the caller's action runs before the copy is destroyed and the landing
            // sound plays.
            CurveMover.Move(flower, toPos, axis, 0.5f, () =>
            {
                endAction?.Invoke();
                flower.DestroySelf();
                AudioManager.Ins.PlaySound(AudioKeys.Sound.sfxSZBB00009);
            },0.3f, null, false, false);
        }
    }
}
