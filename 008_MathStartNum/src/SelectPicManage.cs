/*
 * Singleton controller for the sliding picture-selection panel and its category tabs. Start fixes
 * the slide targets for the current scene, builds every tab from PicConfig, snaps the panel to
 * OutPosX, and after one frame reopens the tab of the last played level. OnClickInOut toggles the
 * panel's parent between OutPosX and InPosX; isIn records which end it is at, and
 * isMovingSelectPic is raised during the slide so PicItem ignores taps. It also passes unlock fly
 * animations to CoinUI and tab taps to PicLabel.Open/Close.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UtilityTools;
using UtilityTools.Project.Base;
using UnityEngine.UI;
using Talmenix.Uno;
using UnityEngine.Events;

namespace MathStartNum
{
    public class SelectPicManage : Talmenix.Uno.MonoSingleton<SelectPicManage>
    {
        /// <summary>
        /// 行距
        /// </summary>
        public float LableSpace = 121f;
        public float OpenLableContentSpace = 477;
        public float LeftBoundary = 131;
        /// <summary>
        /// 进入的x pos
        /// </summary>
        public float InPosX = -1000;

        /// <summary>
        /// 外部界面的出来的x
        /// </summary>
        public float OutPosX = -100;

        /// <summary>
        /// 框框从外对应到界面的坐标
        /// </summary>
        float selfInPos = -218;

        /// <summary>
        /// 框框内部对应到外界的坐标
        /// </summary>
        float selfOutPos = 56;

        public SelectPicConfigScritpsable PicConfig;
        /// <summary>
        /// 图片的标签
        /// </summary>
        public List<PicLabel> PicLableList;

        /// <summary>
        /// 当前打开的
        /// </summary>
        public PicLabel CurrentShowPicLable;

        public GameObject InOutObj;


        /// <summary>
        /// 不可选择的材质
        /// </summary>
        public Material GeryMat;

        public CoinUI CoinUIIns;

        public Camera UICamera;

        /// <summary>
        /// 限制点击
        /// </summary>
        public Image LimitClickMask;





        /// <summary>
        /// True from OnStart to OnComplete of a slide; exposed through GetIsMovingSelecPic.
        /// </summary>
        bool isMovingSelectPic = false;

        /// <summary>
        /// True when the parent sits at, or is heading to, OutPosX. OnClickInOut flips it as soon
        /// as a slide is requested, not when the slide ends.
        /// </summary>
        bool isIn;

        public bool GetIsMovingSelecPic()
        {
            return isMovingSelectPic;
        }


        void Start()
        {
            // Inspector values are overwritten here: OutPosX becomes 339.9 in the scene named 主场景
            // and 174 elsewhere, and InPosX becomes -822.
            if (Application.loadedLevelName == "主场景")
            {
                OutPosX = 339.9f;
            }
            else
            {
                OutPosX = 174;
            }
            InPosX = -822f;

            Init();
            NotificationManager<string>.Instance.AddEventListener(NotificationEvent.ToSelectSence.ToString(), ReceiveSelectShow);

            // The label index is Level - 1, so PicLableList must be ordered by category number.
            var LastPuzzleSubLevel = LazyNoMonoSingleton<PuzzleModel>.Ins.LastPuzzleSubLevel;
            if (LastPuzzleSubLevel != null)
            {
                // Deferred to the end of the frame. The flag is set only around this call, so the
                // reopened tab plays no sound.
                this.InvokeWaitForEndOfFrame(() =>
                {
                    isStarOpenLable = true;
                    OnClickPicLable(PicLableList[LastPuzzleSubLevel.Level - 1].gameObject);
                    isStarOpenLable = false;
                });

            }
        }

        public void FlyFlower2Item(Vector3 worldPos, UnityEngine.Events.UnityAction _endAction)
        {
            // CoinUI works in screen space, so the item's world position is projected through the
            // UI camera first.
            Vector2 itemPos = UICamera.WorldToScreenPoint(worldPos);
        
            CoinUIIns.FlyFormFlowers(itemPos, () =>
            {
                _endAction?.Invoke();
            });
        }

        void ReceiveSelectShow(string eventKey)
        {
            if (eventKey == NotificationEvent.ToSelectSence.ToString())
            {
                this.ShowSelectPic();
            }
        }


        void Update()
        {

        }

        public void Init()
        {
            for (int i = 0; i < PicLableList.Count; i++)
            {
                // Each tab gets the PicClass whose type matches its own. Find returns null when
                // none matches, which PicLabel.Init handles only for PicType.None.
                PicLableList[i].Init(PicConfig.PicClassList.Find(x => x.CurrentPicType == PicLableList[i].CurrentType));
            }
            // HideSelectPic(true) runs after the tabs exist and leaves the panel at OutPosX with
            // isIn true.
            AddListener();

            //默认一上来是关闭的
            HideSelectPic(true);
        }


        public void UpdateItemState()
        {

            for (int i = 0; i < PicLableList.Count; i++)
            {
                PicLableList[i].UpdateState();
            }

        }

        public void UpdateStars()
        {
            for (int i = 0; i < PicLableList.Count; i++)
            {
                PicLableList[i].UpdateStarts();
            }
        }

        void AddListener()
        {
            for (int i = 0; i < PicLableList.Count; i++)
            {
                UtilityTools.EventTriggerListener.Get(PicLableList[i].gameObject).onClick = OnClickPicLable;
            }
            UtilityTools.EventTriggerListener.Get(InOutObj).onClick = OnClickInOut;

        }

        void OnClickInOut(GameObject go)
        {
            // Toggles are ignored while the panel (the parent, which the slide tweens) is still
            // tweening.
            if (DOTween.IsTweening(this.GetRectTransform().parent.GetComponent<RectTransform>()))
            {
                DebugBuild.LogError(" OnClickInOut Return");
                return;
            }

            System.Action<UnityEngine.Events.UnityAction> _clickAction = (_endAciton) =>
            {
                if (isIn)
                {
                    // Going to InPosX: the click mask turns on, item states refresh at the end of
                    // the frame, and stars animate only when the slide completes, so new stars pop
                    // after the panel has arrived.
                    LimitClickMask.enabled = true;
                    this.InvokeWaitForEndOfFrame(() => {
                        UpdateItemState();
                    });
                    if (go != null)
                    {
                        NotificationManager<string>.Instance.DispatchEvent(NotificationEvent.HideSelectScenceBtnIngAnimation.ToString());
                    }
                    AudioManager.Ins.PlaySound(AudioKeys.Sound.sfxSZBB00010);
                    this.GetRectTransform().parent.GetComponent<RectTransform>().DOAnchorPosX(InPosX, 0.35f).OnComplete(() =>
                    {
                        isMovingSelectPic = false;
                        UpdateStars();
                    }).OnStart(() =>
                    {
                        isMovingSelectPic = true;
                        // At slide start, this panel's own X is set to selfInPos (-218) inside the
                        // moving parent.
                        this.GetRectTransform().SetAnchoredX(selfInPos);
                    });
                    isIn = false;
                }
                else
                {
                    if (go != null)
                    {
                        NotificationManager<string>.Instance.DispatchEvent(NotificationEvent.ToSelectScenceOpenSelect.ToString());
                        AudioManager.Ins.PlaySound(AudioKeys.Sound.sfxSZBB00011_3);
                    }

                    // Going to OutPosX uses a linear ease and on completion also sets this panel's
                    // own X to OutPosX; the click mask is cleared immediately, not at the end.
                    this.GetRectTransform().parent.GetComponent<RectTransform>().DOAnchorPosX(OutPosX, 0.35f).OnComplete(() =>
                    {
                        this.GetRectTransform().SetAnchoredX(OutPosX);
                        isMovingSelectPic = false;
                    }).SetEase(Ease.Linear).OnStart(() => {
                        isMovingSelectPic = true;
                    });
                    LimitClickMask.enabled = false;
                    isIn = true;
                }


            };
            // A real tap plays the button-press effect first and toggles in its callback.
            // Programmatic calls (go == null) toggle at once and skip the notification events and
            // the opening sound.
            if (go != null)
            {
                ButtonEffect.ScaleTween(InOutObj.transform, () =>
                {
                    _clickAction.Invoke(null);
                    if (isIn)
                    {
                        // The arrow is mirrored (-1) while isIn is true and normal (1) otherwise.
                        InOutObj.transform.SetLocalScaleX(-1);
                    }
                    else
                    {
                        InOutObj.transform.SetLocalScaleX(1);
                    }
                }, 1.3f, 0.2f);
            }
            else
            {
                _clickAction.Invoke(null);
                if (isIn)
                {
                    InOutObj.transform.SetLocalScaleX(-1);
                }
                else
                {
                    InOutObj.transform.SetLocalScaleX(1);
                }
            }
        }

        public void HideSelectPic(bool isAtOnce = false)
        {
            // isIn is forced to false first, so the toggle in the animated branch heads to OutPosX
            // whatever the current state.
            isIn = false;
            if (isAtOnce)
            {
                // A zero-length tween plus SetAnchoredX snap both the parent and this panel to
                // OutPosX without animation.
                this.GetRectTransform().parent.GetComponent<RectTransform>().DOAnchorPosX(OutPosX, 0f); ;
                this.GetRectTransform().SetAnchoredX(OutPosX);
                isIn = true;
                InOutObj.transform.SetLocalScaleX(-1);
            }
            else
            {
                DebugBuild.LogError("OnClickInOut(null);");
                OnClickInOut(null);

                NotificationManager<string>.Instance.DispatchEvent(NotificationEvent.ResetSelectScenceBtnIngAnimation.ToString());
            }
            LimitClickMask.enabled = false;

        }
        public void ShowSelectPic()
        {
            // Flips from the current state, so after HideSelectPic it slides to InPosX.
            OnClickInOut(null);
        }

        public void HideAllSelect()
        {
            for (int i = 0; i < PicLableList.Count; i++)
            {
                PicLableList[i].HideAllSelect();
            }
        }

        public void ShowSelect(PicItem _item)
        {
            // Net effect: only _item shows its in-progress dot across all tabs, because each tab
            // clears its own items before showing it.
            HideAllSelect();
            for (int i = 0; i < PicLableList.Count; i++)
            {
                PicLableList[i].ShowSelect(_item);
            }
        }


        void OnClickPicLable(GameObject go)
        {
            PicLabel _picLabel = go.GetComponent<PicLabel>();
            // Tapping the open tab does nothing; otherwise the open tab closes and the tapped one
            // opens. CurrentShowPicLable must be non-null before the first tap, because Close is
            // called on it without a check.
            if (_picLabel == CurrentShowPicLable)
            {
                return;
            }
            var index = PicLableList.FindIndex(x => x == _picLabel);
            var lastIndex = PicLableList.FindIndex(x => x == CurrentShowPicLable);

            CurrentShowPicLable.Close();
            _picLabel.Open(isStarOpenLable);
            CurrentShowPicLable = _picLabel;
        }


        /// <summary>
        /// Set only during the deferred reopen in Start, which makes Open skip its sound.
        /// </summary>
        bool isStarOpenLable;
    }

}
