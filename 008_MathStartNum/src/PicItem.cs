/*
 * Drives one puzzle tile in the picture-selection panel, keyed by the FirstLevel/SecondLevel pair
 * that indexes both the config table and the PuzzleModel save data. Init assigns the sprite and
 * ids, then UpdateState rebuilds the visuals from the model: lock badge and cost text, star slots,
 * highlight, and the in-progress dot. UpdateStar later animates only the stars earned since the
 * last refresh. A click either spends flowers to unlock the tile, with a fly animation run through
 * SelectPicManage, or stores the tile as the last level and starts it. Clicks are dropped while an
 * unlock is in flight or while the panel is sliding.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UtilityTools;
using UtilityTools.Project.Base;
using Talmenix.Uno;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace MathStartNum
{
    public class PicItem : MonoBehaviour
    {
        public Image PicImage;

        public Image SelectImage;

        public GameObject LockImage;

        /// <summary>
        /// Unlock cost cached from config by UpdateState. OnPointerClick compares it with the coin
        /// count, so UpdateState must run before the first click; Init ensures this.
        /// </summary>
        private int unlockFlowerCount;

        public Text StarNumText;

        /// <summary>
        /// Star slots. The first child of each slot is its lit star, which Awake collects into
        /// rewardsLightStars.
        /// </summary>
        public List<GameObject> RewardsStars;

        /// <summary>
        /// Lit-star children, index-aligned with RewardsStars; index i is lit when the tile has
        /// more than i stars.
        /// </summary>
        List<GameObject> rewardsLightStars;

        public GameObject ReardsStarPar;

        /// <summary>
        /// 大图片id
        /// </summary>
        public int FirstLevel;

        /// <summary>
        /// 小图片id
        /// </summary>
        public int SecondLevel;


        public Image IingRedPoint;

        /// <summary>
        /// Taps arrive through EventTriggerListener and are passed to OnPointerClick, which ignores
        /// its event argument.
        /// </summary>
        void Start()
        {
            UtilityTools.EventTriggerListener.Get(gameObject).onClick = OnClickItem;
        }

        /// <summary>
        /// Runs before Init, so every lit star starts hidden until UpdateState(true) or UpdateStar
        /// reveals it.
        /// </summary>
        private void Awake()
        {
            rewardsLightStars = new List<GameObject>();
            for (int i = 0; i < RewardsStars.Count; i++)
            {
                RewardsStars[i].transform.GetChild(0).gameObject.SetActive(false);
                rewardsLightStars.Add(RewardsStars[i].transform.GetChild(0).gameObject);
            }
        }

        //点击了选择按钮
        void OnClickItem(GameObject go)
        {
            DebugBuild.LogError("Chilk PicItem EventtRIGGER");
                OnPointerClick(null);
        }

        public void ShowIngImage()
        {
            IingRedPoint.gameObject.SetActive(true);
        }

        public void HideIngImage()
        {
            IingRedPoint.gameObject.SetActive(false);
        }

        /// <summary>
        /// Handle to the looping pulse, so a new pulse or StopUnlockScaleTween can kill it first;
        /// without the Kill, two yoyo tweens would fight over the scale.
        /// </summary>
        Tweener unlockScaleTween;
        /// <summary>
        /// 未解锁的执行缩放
        /// </summary>
        public void UnlockScaleTween()
        {
            if (unlockScaleTween != null)
            {
                unlockScaleTween.Kill();
            }
            transform.localScale = Vector3.one;
            // Pulses between scale 1 and 0.8, 0.5 s each way, linear, looping forever (-1) until
            // killed.
            unlockScaleTween = this.transform.DOScale(Vector3.one * 0.8f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        }

        /// <summary>
        /// 第一星关的缩放
        /// </summary>
        void FirstLevelScaleTween()
        {
            // Only tile 1-1 pulses on refresh, and only while its StarNum is 0 or less.
            if (FirstLevel != 1 || SecondLevel != 1)
                return;

            if (LazyNoMonoSingleton<PuzzleModel>.Ins.GetSubLevelData(this.FirstLevel, this.SecondLevel).StarNum <= 0)
            {
                this.UnlockScaleTween();
            }
        }

        /// <summary>
        /// Set while the flower fly animation of an unlock runs; cleared in that animation's
        /// completion callback.
        /// </summary>
        private bool isUnlocking;
        /// <summary>
        /// 停止不可选择关卡的缩放
        /// </summary>
        void StopUnlockScaleTween()
        {
            if (unlockScaleTween != null)
            {
                // Scale is reset because a killed tween leaves the object at the scale it had
                // reached, e.g. 0.9 mid-pulse.
                transform.localScale = Vector3.one;
                unlockScaleTween.Kill();
            }
        }

        /// <summary>
        /// 更新被点亮的星
        /// </summary>
        public void UpdateStar()
        {            
            DebugBuild.Log("UpdateStar-----------------------------------");
            var data = LazyNoMonoSingleton<PuzzleModel>.Ins.GetSubLevelData(this.FirstLevel, this.SecondLevel);
            //设置新点亮的星星

            for (int i = 0; i < data.StarNum; i++)
            {
                // Already-lit stars are skipped, so a tile going from 1 to 3 stars animates only
                // indices 1 and 2 and plays the sound twice.
                if (!rewardsLightStars[i].activeSelf)
                {
                    // Pop-in: starts at scale 0, waits 0.3 s, grows to 4x in 0.1 s, then settles
                    // to 1x over 0.3 s, about 0.7 s in total.
                    rewardsLightStars[i].transform.localScale = Vector3.zero;
                    rewardsLightStars[i].SetActive(true);
                    var seq = DOTween.Sequence();

                    seq.Append(rewardsLightStars[i].transform.DOScale(Vector3.one * 4, 0.1f).SetDelay(0.3f).SetEase(Ease.InCubic));
                    seq.Append(rewardsLightStars[i].transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutCirc));

                    seq.Play();
                    AudioManager.Ins.PlaySound(AudioKeys.Sound.sfxSZBB00015);
                }
            }


        }

        public void UpdateState(bool isNeedUpateSelect = false)
        {
            // Pulse and star slots are reset first so the branches below start from a neutral
            // tile; only an unlocked tile with stars turns the slots back on.
            this.StopUnlockScaleTween();

            this.HideReardsStar();
            PuzzleLevelConfigData puzzleLevelConfigData = ConfigManager.GetPuzzleLevelConfigData(FirstLevel, SecondLevel);
            PuzzleSubLevel puzzleSubLevel = LazyNoMonoSingleton<PuzzleModel>.Ins.GetSubLevelData(FirstLevel, SecondLevel);
            unlockFlowerCount = puzzleLevelConfigData.UnLockFlower;

            HideSelect();
            // Locked tiles return early: the lock badge shows the flower cost, and the Playing dot
            // is left unchanged.
            if (puzzleSubLevel.State == PuzzleUnlockState.Lock)
            {
                ShowLock();
                StarNumText.text = puzzleLevelConfigData.UnLockFlower.ToString();
                ReardsStarPar.SetActive(false);
                return;
            }
            else
            {
                //是否收集星星了
                if (puzzleSubLevel.StarNum > 0)
                {
                    DebugBuild.LogError(FirstLevel + "-" + SecondLevel + "完成了");
                    //去掉灰色材质
                    this.PicImage.material = null;
                    this.ReardsStarPar.SetActive(true);
                    ShowSelect();
                    // Activates every slot; which slots look lit depends on rewardsLightStars, not
                    // on this loop.
                    for (int i = 0; i < RewardsStars.Count; i++)
                    {
                        RewardsStars[i].SetActive(true);
                    }
                }
                else
                {
                    FirstLevelScaleTween();
                    ReardsStarPar.SetActive(false);
                }
            }

            HideLock();

            // Init passes true, so lit stars appear instantly; PicLabel's refresh uses the default
            // false and leaves lighting to UpdateStar's animation. StarNum bounds an index into
            // rewardsLightStars, so it must not exceed RewardsStars.Count.
            if (isNeedUpateSelect)
            {
                for (int i = 0; i < puzzleSubLevel.StarNum; i++)
                {
                    rewardsLightStars[i].SetActive(true);
                }
            }


            // The red dot marks the tile whose State is Playing.
            if (puzzleSubLevel.State == PuzzleUnlockState.Playing)
            {
                ShowIngImage();
            }
            else
            {
                HideIngImage();
            }
        }

        public void Init(Sprite _srpite ,int firstLevle , int secondlevle)
        {
            this.PicImage.sprite = _srpite;
            this.FirstLevel = firstLevle;
            this.SecondLevel = secondlevle;
            HideSelect();
            UpdateState(true);
        }


        void HideReardsStar()
        {
            for (int i = 0; i < RewardsStars.Count; i++)
            {
                RewardsStars[i].SetActive(false);
            }
        }


        void Update()
        {

        }

        void HideLock()
        {
            LockImage.SetActive(false);
        }

        void ShowLock()
        {
            LockImage.SetActive(true);
        }

        public void ShowSelect()
        {
            DebugBuild.LogError("ShowSelect----"+this.name);
            this.SelectImage.gameObject.SetActive(true);
        }

        public void HideSelect()
        {
            DebugBuild.LogError("HideSelect----" + this.name);

            this.SelectImage.gameObject.SetActive(false);
        }

        /// <summary>
        /// 震动锁打开花费提示
        /// </summary>
        void ShakeLockIcon()
        {
            AudioManager.Ins.PlaySound(AudioKeys.Sound.sfxSZBB00013);
            // The sequence is tagged with the icon transform as its id, so this Kill stops a shake
            // left over from an earlier tap before the rotation is reset; otherwise repeated taps
            // would stack rotations.
            DOTween.Kill(LockImage.transform.GetChild(0));
            var tr = LockImage.transform.GetChild(0);
            tr.localEulerAngles = Vector3.zero;
            var seq = DOTween.Sequence().SetId(tr);
            // Swings to -10, +10, -10 and +10 degrees, then back to 0: five steps of 0.1 s, 0.5 s
            // in total.
            seq.Append(tr.DOLocalRotate(new Vector3(0, 0, -10), 0.1f).SetEase(Ease.OutCubic));
            seq.Append(tr.DOLocalRotate(new Vector3(0, 0, 10), 0.1f).SetEase(Ease.OutCubic));
            seq.Append(tr.DOLocalRotate(new Vector3(0, 0, -10), 0.1f).SetEase(Ease.OutCubic));
            seq.Append(tr.DOLocalRotate(new Vector3(0, 0, 10), 0.1f).SetEase(Ease.OutCubic));
            seq.Append(tr.DOLocalRotate(new Vector3(0, 0, 0), 0.1f).SetEase(Ease.OutCubic));

        }

        /// <summary>
        /// 点击响应
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerClick(PointerEventData eventData)
        {
            // Drops clicks until the flower flight of an unlock completes. The model already
            // reports the tile as unlocked by then, so without this a second tap would start the
            // level mid-animation.
            if (isUnlocking)
            {
                return;
            }

            //因为位置重叠的原因
            if (Talmenix.Uno.MonoSingleton<SelectPicManage>.Ins.GetIsMovingSelecPic())
            {
                return;
            }

            DebugBuild.LogError("click PicItem" );

            PuzzleSubLevel puzzleSubLevel = LazyNoMonoSingleton<PuzzleModel>.Ins.GetSubLevelData(FirstLevel, SecondLevel);

            //解锁
            if (puzzleSubLevel.State == PuzzleUnlockState.Lock)
            {
                DebugBuild.LogError("解锁了拼图:" + FirstLevel + "--" + SecondLevel);
                // The cost check is inclusive: with 5 flowers and a cost of 5 the tile unlocks and
                // leaves 0.
                if (CoinModel.Ins.Num >= unlockFlowerCount)
                {
                    isUnlocking = true;
                    // State and coins change at once; only the visuals (lock hidden, pulse
                    // started) wait for the flowers to land.
                    LazyNoMonoSingleton<PuzzleModel>.Ins.SetSubLevelState(FirstLevel, SecondLevel, PuzzleUnlockState.NotPlaying);
                    Talmenix.Uno.MonoSingleton<SelectPicManage>.Ins.FlyFlower2Item(transform.position, () =>
                    {
                        UnlockScaleTween();
                        HideLock();
                        isUnlocking = false;
                    });
                    CoinModel.Ins.Consume(unlockFlowerCount);
                }
                else
                {
                    ShakeLockIcon();
                    AudioManager.Ins.PlayVoice(AudioKeys.Voice.vSZBB003);
                }
            }
            else
            {
                DebugBuild.LogError("选择了拼图:" + FirstLevel + "--" + SecondLevel);
                StopUnlockScaleTween();
                // The level starts inside the button-press effect's callback, after
                // StopUnlockScaleTween has reset the scale that the effect animates.
                ButtonEffect.ScaleTween(this.transform, () =>
                {
                    // The stored last level is what SelectPicManage.Start uses to reopen this
                    // tile's label.
                    LazyNoMonoSingleton<PuzzleModel>.Ins.SetLastLevel(FirstLevel, SecondLevel);
                    // From the scene named 主场景 the start scene is loaded; elsewhere the panel
                    // slides away and PuzzlePictureManager is initialised in place.
                    if (Application.loadedLevelName == "主场景")
                    {
                        SM.LoadScene(SceneName.StartScene, SceneName.Menu);

                    }
                    else
                    {
                        Talmenix.Uno.MonoSingleton<SelectPicManage>.Ins.HideSelectPic(false);
                        //开始玩耍吧
                        UtilityTools.MonoSingleton<PuzzlePictureManager>.Ins.Init(FirstLevel, SecondLevel);
                    }
                    // Broadcast with both ids after either path.
                    NotificationManager<string, int, int>.Instance.DispatchEvent("选择具体拼图", FirstLevel, SecondLevel);
                },1.3f,0.2f);
            }
        }
    }


}
