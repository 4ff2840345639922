/*
 * Runs the end-of-puzzle sequence. ShowTip resets the camera and drops in the star panel, and
 * FlyFlowers reserves one list slot per flower, starts a timed completion check and spawns the
 * flowers one by one in a coroutine. Tapping a flower flies a coin to the UI; when the last listed
 * flower lands, the game completes. The game also completes when CheckComplete runs from the timer
 * or the checkComplete notification while the star panel is still active. CompleteGame pays for
 * the remaining flowers, empties the list, marks the guide complete and resets the camera, and
 * hiding the star panel there makes later checks do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UtilityTools;
using UtilityTools.Project.Base;

namespace MathStartNum
{
    /// <summary>
    /// 答题结束播放动画项目逻辑
    /// </summary>
    public class PuzzleEndShow : MonoSingleton<PuzzleEndShow>
    {
        public GameObject FlowerPrefab;
        /// <summary>
        /// One entry per promised flower; a null entry is a flower not yet spawned.
        /// </summary>
        private List<GameObject> Flowers;

        [SerializeField] private GameObject starParentObj;
        [SerializeField] private GameObject starObj;
        [SerializeField] public GameObject tipObj;

        /// <summary>
        /// Supplies the delays, flower size and maximum push force, each looked up by its
        /// description.
        /// </summary>
        private FloatInfo _floatInfo;
        /// <summary>
        /// Set only in ShowTip, so CompleteGame needs ShowTip to have run first.
        /// </summary>
        private UtilityTools.CameraScreenAdapter cameraScreenAdapter;
        protected override void OnAwake()
        {
            base.OnAwake();
            Flowers = new List<GameObject>();
            _floatInfo = GetComponent<FloatInfo>();
            // Other code can start the same check that the FlyFlowers timer starts.
            NotificationManager<string>.Instance.AddEventListener(NotificationEvent.checkComplete.ToString(),
                (a) => { CheckComplete(); });
        }

        private void CompleteGame()
        {
            MonoSingleton<PuzzleUIController>.Ins.SetCompleteEffectActive(false);
            // The star goes to PuzzleModel's last sub level before the flowers are paid.
            LazyNoMonoSingleton<PuzzleModel>.Ins.LastPuzzleSubLevel.AddStar();

            //增加鲜花，根据当前鲜花设置不同的鲜花数量
            {
                // With the star panel hidden, any later CheckComplete call and the delayed tip in
                // ShowTip both do nothing, so completion runs once.
                starParentObj.SetActive(false);
                tipObj.SetActive(false);
                // A flower still on screen pays its coin when its flight lands, and a null slot (a
                // flower never spawned) pays here, so the player always gets number coins. A tapped
                // flower (hidden) is already flying and pays on its own landing.
                for (int i = 0; i < Flowers.Count; i++)
                {
                    if (Flowers[i] != null)
                    {
                        var flower = Flowers[i];
                        if (!flower.activeSelf) continue;
                        flower.transform.DOKill();
                        flower.SetActive(false);
                        MonoSingleton<PuzzleUIController>.Ins.CoinUI.FlyToFlowers(
                            Camera.main.WorldToScreenPoint(flower.transform.position), () => { flower.DestroySelf(0f); }
                        );
                    }
                    else
                        CoinModel.Ins.Num++;
                    // The coin display is refreshed after every entry, whether its coin was added
                    // here or will be added when a flight lands.
                    MonoSingleton<PuzzleUIController>.Ins.UpdateCoin();
                }

                // An empty list also stops FlyFlowersBase from spawning the flowers still due.
                Flowers.Clear();
            }
            //增加指引完成
            if (!GuideModel.IsCompleteGuide(GuideType.MathPainting))
            {
                GuideModel.CompleteGuide(GuideType.MathPainting);
            }

            // Undoes the 1.7 size set in ShowTip.
            Camera.main.orthographicSize = 2;
            cameraScreenAdapter.ReInit();
            // Drops the pending timed check when completion came from the last flower or from the
            // notification.
            CancelInvoke("CheckComplete");
        }

        public void ShowTip(bool isGetStar)
        {
            Camera.main.orthographicSize = 1.7f;
            // The adapter is fetched again when the main camera has changed since the last call.
            if (this.cameraScreenAdapter == null || this.cameraScreenAdapter.gameObject != Camera.main.gameObject)
            {
                this.cameraScreenAdapter = Camera.main.GetComponent<CameraScreenAdapter>();
            }
            this.cameraScreenAdapter.ReInit();
            // The tip appears after the delay only if the star panel is still active, that is,
            // only if the game has not completed in the meantime.
            CoroutineManager.CreateTask(() =>
            {
                if (starParentObj.activeSelf)
                {
                    tipObj.SetActive(true);
                }
            }, _floatInfo.GetInfoByDesc("延时出现跳舞"));
            starParentObj.SetActive(true);
            starObj.SetActive(isGetStar);
            var startPosition = starParentObj.transform.localPosition;
            // The panel starts at local y 8 and, after a 1 second delay, slides to y 3 over 1
            // second.
            startPosition.y = 8;
            starParentObj.transform.localPosition = startPosition;
            starParentObj.transform.DOLocalMoveY(3f, 1f).SetDelay(1f);
        }

        public void FlyFlowers(Vector3 initPos, int number)
        {
            // The slots are reserved before any flower spawns, so the list holds exactly number
            // entries at once. The last-flower check therefore cannot fire while flowers are still
            // due.
            for (int i = 0; i < number; i++)
            {
                Flowers.Add(null);
            }

            MonoSingleton<PuzzleUIController>.Ins.SetCompleteEffectActive(true);
            // Guarantees completion after the delay even if the player taps no flower.
            Invoke("CheckComplete", _floatInfo.GetInfoByDesc("延时完成时间"));
            StartCoroutine(this.FlyFlowersBase(initPos, number));
        }

        internal void CheckComplete()
        {
            // Completes only while the star panel is active; CompleteGame hides it, so a second
            // call does nothing.
            if (starParentObj.activeSelf)
            {
                NotificationManager<string>.Instance.DispatchEvent(NotificationEvent.puzzleEndShipCallBackTask
                    .ToString());
                this.CompleteGame();
            }
        }

        private IEnumerator FlyFlowersBase(Vector3 initPos, int number)
        {
            // Flowers start 2 seconds after the call, and each spawns 2 units further along z than
            // the given point.
            yield return Yielders.GetWaitForSeconds(2);
            initPos.z += 2;
            for (int i = 0; i < number; i++)
            {
                // CompleteGame has already run and emptied the list, so no more flowers are
                // spawned.
                if (Flowers.Count == 0)
                {
                    yield break;
                }

                MonoSingleton<AudioManager>.Ins.PlaySound(AudioKeys.Sound.sfxSZBB00002);
                var flower = Instantiate(FlowerPrefab, transform, true);
                flower.transform.position = initPos;
                // Each flower grows from 0.01 to the configured size over 0.2 seconds.
                flower.transform.localScale = Vector3.one * .01f;
                flower.transform.DOScale(Vector3.one * _floatInfo.GetInfoByDesc("大小"), .2f);
                // Takes a slot reserved as null in FlyFlowers; collected flowers leave the list, so
                // the index i may no longer be free.
                Flowers[Flowers.IndexOf(null)] = flower;
                //便于鲜花被点击就可以消失
                var rd = flower.AddComponent<Rigidbody>();
                // Rotation and z movement are locked, so the physics body only moves within the
                // x–y plane.
                rd.constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX |
                                 RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
                // Each flower gets an upward impulse of 3 plus a random sideways push between
                // minus and plus the configured maximum.
                Vector3 upForce = Vector3.up * 3 +
                                  Vector3.right * UnityEngine.Random.Range(-_floatInfo.GetInfoByDesc("最大力度"),
                                      _floatInfo.GetInfoByDesc("最大力度"));
                rd.AddForce(upForce, ForceMode.Impulse);
                flower.AddClickEvent().SetAction((obj, click) =>
                {
                    flower.SetActive(false);
                    MonoSingleton<PuzzleUIController>.Ins.CoinUI.FlyToFlowers(
                        Camera.main.WorldToScreenPoint(flower.transform.position),
                        () =>
                        {
                            // Collected flowers are removed here, and the last one to go triggers
                            // completion, so the null slots of unspawned flowers keep this from
                            // firing early. A flower no longer listed landed after the game was
                            // completed, and does not complete it again.
                            bool isListed = Flowers.Remove(flower);
                            flower.DestroySelf(0f);
                            if (isListed && Flowers.Count == 0)
                            {
                                NotificationManager<string>.Instance.DispatchEvent(NotificationEvent
                                    .puzzleEndShipCallBackTask.ToString());
                                this.CompleteGame();
                            }
                        });
                }).Once();
                // Flowers appear 0.4 seconds apart.
                yield return new WaitForSeconds(.4f);
            }
        }
    }
}
