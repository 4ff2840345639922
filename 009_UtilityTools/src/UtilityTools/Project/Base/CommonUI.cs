/*
 * Creates and keeps one UI root that opens shared overlays on demand: a back button, a transition
 * wipe, a spotlight guide mask with a pointing finger, download and network tips, a parent
 * verification panel, a toast, a permission tip and a reporter. The Instance getter instantiates
 * the root prefab, adds an EventSystem with a StandaloneInputModule to it when the scenes have
 * none, runs Init and subscribes OnSceneLoaded. Init creates the dictionary that Show, Destroy and
 * InitFinger write to, so those need a root built by the getter. Overlays opened through Show, and
 * the finger, are recorded with a keep flag. When a scene whose name contains the Loading scene
 * name loads, DestroyChildes removes those flagged false. Several other overlays are cached in
 * their own fields and reused until their destroy method clears the field.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UtilityTools.Project.Base
{
    public class CommonUI : MonoBehaviour
    {
        /// <summary>
        /// Cleared by OnDestroy, so the next Instance access builds a new root.
        /// </summary>
        private static CommonUI _instance;

        protected const string TipHeadPath = "CommonUI/Tip/";

        public static CommonUI Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The prefab is instantiated without a parent, so Init can mark it
                    // DontDestroyOnLoad as a root object.
                    _instance = Instantiate(RM.Resources.Load<GameObject>("CommonUI/Normal/CommonUI.prefab", ".prefab")).GetComponent<CommonUI>();
                    // An EventSystem is added only when none exists, so the overlays' down and
                    // click events can get input; it lives on the persistent root.
                    if (FindObjectOfType<EventSystem>() == null)
                    {
                        var eventSystemObj = _instance.gameObject.AddComponent<EventSystem>().gameObject;
                        eventSystemObj.AddComponent<StandaloneInputModule>();
                    }

                    _instance.Init();
                    // The handler is static and reads Instance, so it always acts on the current
                    // root.
                    SceneManager.sceneLoaded += OnSceneLoaded;
                }

                return _instance;
            }
        }

        /// <summary>
        /// Converts screen points for SetFingerPosSize and ScreenPositionShowGuideMask; it must be
        /// assigned on the prefab.
        /// </summary>
        [Header("相机")] public Camera Camera;

        /// <summary>
        /// Maps each tracked overlay object to whether it must survive a Loading scene. Entries
        /// mapped to false are destroyed by DestroyChildes. Show and InitFinger fill it.
        /// </summary>
        private Dictionary<GameObject, bool> _childCommonUi;
        
        /// <summary>
        /// Has no body; calling it through Instance still runs the getter, which builds the root if
        /// needed.
        /// </summary>
        public void DoNothing()
        {
        }

        public void Init()
        {
            DontDestroyOnLoad(gameObject);
            _childCommonUi = new Dictionary<GameObject, bool>();
        }
        
        private GameObject _transitionMaskContainer;
        private RectTransform _qiqi;
        
        /// <summary>
        /// Holds the callback for one press. DownBackButton clears it after invoking, so later
        /// presses do nothing until CreateBackButton runs again.
        /// </summary>
        private Action<GameObject> _backAction;
        
        /// <summary>
        /// Each call loads a new button under the root at anchored position (90, -90) and replaces
        /// any pending callback. The button is not stored in a field or in the tracking dictionary.
        /// </summary>
        public void CreateBackButton(Action<GameObject> action)
        {
            _backAction = action;
            var go = RM.Resources.LoadGameObject("Assets/Resources/CommonUI/BackButton.prefab", transform);
            var downEvent = go.AddComponent<DownEvent>();
            downEvent.SetAction(DownBackButton);
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(90f, -90f);
            UIAdaptive.Adaptive(go, true,60f);
        }

        private void DownBackButton(GameObject obj, DownEvent downevent)
        {
            _backAction?.Invoke(obj);
            _backAction = null;
        }

        /// <summary>
        /// Plays a two-phase wipe. The QiQi transform shrinks from scale 30 to zero in 0.5 s with
        /// OutCirc, then shrink runs. After 0.05 s it grows back to 30 over 0.35 s with InCirc,
        /// hides the container and runs end. SetUpdate(true) makes both tweens ignore
        /// Time.timeScale.
        /// </summary>
        public void ShowTransitionMask(Action shrink = null, Action end = null)
        {
            // The mask is loaded once, given zero offsets and kept for reuse; later calls only
            // show it again.
            if (_transitionMaskContainer == null)
            {
                _transitionMaskContainer = RM.Resources.LoadGameObject("Assets/Resources/CommonUI/TransitionMask/TransitionMask.prefab", transform);
                _transitionMaskContainer.GetComponent<RectTransform>().SetOffset(0, 0, 0, 0);
                _qiqi = _transitionMaskContainer.transform.Find("QiQi").GetComponent<RectTransform>();
                _transitionMaskContainer.transform.localScale = Vector3.one;
                _transitionMaskContainer.transform.SetLocalZ(-600);
            }

            // Raised to last sibling on every call, so it draws over overlays added since it was
            // created.
            _transitionMaskContainer.transform.SetAsLastSibling();
            _transitionMaskContainer.SetActive(true);
            var big = new Vector3(30f, 30f, 1f);
            _qiqi.localScale = big;

            _qiqi.DOScale(Vector3.zero, 0.5f).OnComplete(() =>
            {
                shrink?.Invoke();
                this.InvokeWaitForSeconds(() =>
                {
                    _qiqi.DOScale(big, 0.35f).OnComplete(() =>
                    {
                        _transitionMaskContainer.SetActive(false);
                        end?.Invoke();
                    }).SetUpdate(true).SetEase(Ease.InCirc);
                }, 0.05f);
            }).SetUpdate(true).SetEase(Ease.OutCirc);
        }

        /// <summary>
        /// Reuses the first T found under the root, inactive ones included, and otherwise
        /// instantiates the prefab at path. A path without "CommonUI/" gets that prefix, so
        /// "Tip/Normal/NetWorkLoading" becomes "CommonUI/Tip/Normal/NetWorkLoading". Lookup is by
        /// component type, not path, so only one object per type is managed.
        /// </summary>
        public T Show<T>(string path, bool isDontDestroy = false, RMType rmType = RMType.MixAssetBundle) where T : MonoBehaviour
        {
            if (!path.Contains("CommonUI/"))
            {
                path = "CommonUI/" + path;
            }

            var ui = transform.GetComponentInChildren<T>(true);
            if (ui != null)
            {
                ui.gameObject.SetActive(true);
                // Uses the indexer instead of Add because a reused object may already be a key;
                // this also replaces its keep flag.
                _childCommonUi[ui.gameObject] = isDontDestroy;
            }
            else
            {
                var objGo = Instantiate(RM.LoadResourcesAssetBundle<GameObject>(path, ".prefab", rmType), transform);
                ui = objGo.GetComponent<T>();
                // Add is safe here because a freshly instantiated object cannot already be a key.
                _childCommonUi.Add(ui.gameObject, isDontDestroy);
            }

            if (isDontDestroy) DontDestroyOnLoad(ui);

            return ui;
        }

        /// <summary>
        /// Finds the first T under the root, active or not, drops it from tracking and destroys its
        /// object. Does nothing when there is none.
        /// </summary>
        public void Destroy<T>() where T : MonoBehaviour
        {
            var ui = transform.GetComponentInChildren<T>(true);
            if (ui != null)
            {
                _childCommonUi.Remove(ui.gameObject);
                Destroy(ui.gameObject);
            }
        }

        /// <summary>
        /// Starts at index 1, so the first child is never destroyed here. Destroy is deferred, so a
        /// removed child keeps its index until the frame ends.
        /// </summary>
        private void DestroyChildes()
        {
            var count = Instance.transform.childCount;
            var i = 1;
            while (i < count)
            {
                var child = Instance.transform.GetChild(i).gameObject;
                // Children never recorded, such as the transition and guide masks, are left alone.
                if (Instance._childCommonUi.ContainsKey(child))
                {
                    if (!Instance._childCommonUi[child])
                    {
                        Instance._childCommonUi.Remove(child);
                        // The finger is recorded with false, so it is destroyed here; its field
                        // then compares equal to null and InitFinger loads a new one.
                        Destroy(child);
                        i++;
                    }
                    else
                    {
                        i++;
                    }
                }
                else
                {
                    i++;
                }
            }
        }

        private void OnDestroy()
        {
            _instance = null;
        }

        /// <summary>
        /// Set while a panel exists. The panel destroys its own object on success or close, after
        /// which this field compares equal to null and a new panel can open.
        /// </summary>
        private ParentVerification _parentVerification;

        /// <summary>
        /// Ignored while a panel is open. Only flow "0" changes the panel layout; an empty string
        /// or any other value shows the same flow text.
        /// </summary>
        public void ShowFlowVerification(Action successAction, Action failureAction, string flow = "")
        {
            if (_parentVerification != null) return;
            _parentVerification = (Instantiate(RM.LoadResourcesAssetBundle<GameObject>(TipHeadPath + "Download/ParentVerification.prefab"), transform))
                .GetComponent<ParentVerification>();
            _parentVerification.AddAction(successAction, failureAction);
            _parentVerification.SetFlow(flow);
        }

        /// <summary>
        /// Same as ShowFlowVerification with flow "0", which blanks the flow text and moves its
        /// parent to the position named "非下载".
        /// </summary>
        public void ShowParentVerification(Action successAction, Action failureAction)
        {
            if (_parentVerification != null) return;
            _parentVerification = Instantiate(RM.LoadResourcesAssetBundle<GameObject>(TipHeadPath + "Download/ParentVerification.prefab"), transform)
                .GetComponent<ParentVerification>();
            _parentVerification.AddAction(successAction, failureAction);
            _parentVerification.SetFlow("0");
        }

        private DownloadProgressTip _downloadProgressTip;

        /// <summary>
        /// Turns false when the tip's close button deactivates it, even though the field still
        /// holds the tip.
        /// </summary>
        public bool IsDownloadProgressTipActive
        {
            get { return _downloadProgressTip != null && _downloadProgressTip.gameObject.activeSelf; }
        }

        /// <summary>
        /// Does nothing if a tip already exists, so a second call keeps the first tip's listener,
        /// failure callback and package name. progressEvent feeds OnUpdate, which expects values
        /// from 0 to 1.
        /// </summary>
        public void CreateDownloadProgressTip(UnityEvent<float> progressEvent, string packageName, Action failueAction)
        {
            if (_downloadProgressTip != null) return;
            _downloadProgressTip = (Instantiate(RM.LoadResourcesAssetBundle<GameObject>(TipHeadPath + "Download/DownloadProgressTip.prefab"), transform)).GetComponent<DownloadProgressTip>();
            progressEvent.AddListener(_downloadProgressTip.OnUpdate);
            _downloadProgressTip.OnFailure(failueAction);
            _downloadProgressTip.SetContentTip(packageName);
        }

        /// <summary>
        /// Shows again a tip hidden by its close button; has no effect before
        /// CreateDownloadProgressTip.
        /// </summary>
        public void ShowDownloadProgressTip()
        {
            if (_downloadProgressTip != null)
            {
                _downloadProgressTip.gameObject.SetActive(true);
            }
        }

        public void DestroyDownloadProgressTip()
        {
            if (_downloadProgressTip != null)
            {
                Destroy(_downloadProgressTip.gameObject);
                _downloadProgressTip = null;
            }
        }

        private NoNetWorkTip _noNetWorkTip;

        public bool HasNoNetWorkTip
        {
            get { return _noNetWorkTip != null; }
        }

        /// <summary>
        /// Returns the existing tip if there is one, so repeated calls share one instance until
        /// DestroyNoNetWorkTip runs.
        /// </summary>
        public NoNetWorkTip ShowNoNetWorkTip()
        {
            if (_noNetWorkTip != null)
            {
                return _noNetWorkTip;
            }

            var tip = (Instantiate(RM.LoadResourcesAssetBundle<GameObject>(TipHeadPath + "Download/NoNetWorkTip.prefab"), transform));
            _noNetWorkTip = tip.GetComponent<NoNetWorkTip>();
            return _noNetWorkTip;
        }

        public void DestroyNoNetWorkTip()
        {
            if (_noNetWorkTip != null)
            {
                Destroy(_noNetWorkTip.gameObject);
                _noNetWorkTip = null;
            }
        }

        /// <summary>
        /// Goes through Show with the keep flag false, so a Loading scene removes the spinner
        /// unless DestroyNetWorkLoading runs first.
        /// </summary>
        public NetWorkLoading ShowNetWorkLoading()
        {
            return Show<NetWorkLoading>("Tip/Normal/NetWorkLoading");
        }

        public void DestroyNetWorkLoading()
        {
            Destroy<NetWorkLoading>();
        }

        private GameObject _guideMaskContainer;
        private RectTransform _guideCircle;
        private GameObject _guideClickObj;
        private LocalTransformInfo _fingerLocalTransformInfo;
        private GameObject _fingerObj;
        private Animator _fingerAnimator;
        private LocalTransformInfo _subFingerLocalTransformInfo;

        /// <summary>
        /// Prepares the stamp finger and leaves it hidden. The Animator is turned off so
        /// LocalTransformInfo tweens move the inner finger. The start pose depends on Screen.height
        /// / Screen.width: 2340×1080 gives 0.46, below 0.59375, so it uses "初始戳". 1024×768 gives
        /// 0.75, so it uses "43初始戳".
        /// </summary>
        public GameObject InitStampFinger(Vector2 screenPosition, Action complete = null, float size = 1f)
        {
            InitFinger();
            _fingerAnimator.enabled = false;
            SetFingerPosSize(screenPosition, size);
            if ((float) Screen.height / Screen.width < 0.59375f)
            {
                _subFingerLocalTransformInfo.Set("初始戳");
            }
            else
            {
                _subFingerLocalTransformInfo.Set("43初始戳");
            }
            _fingerObj.SetActive(false);
            return _fingerObj;
        }

        /// <summary>
        /// Cancels any earlier schedule first, so only one loop runs. It first fires after time
        /// seconds, then every repeatTime seconds.
        /// </summary>
        public void InvokeRepeatStampFinger(float time, float repeatTime)
        {
            CancelInvoke(nameof(TweenStampFinger));
            InvokeRepeating(nameof(TweenStampFinger), time, repeatTime);
        }

        /// <summary>
        /// Stops the loop, hides the finger and stops its inner tween. HideClickFinger runs again
        /// 0.1 s later.
        /// </summary>
        public void StopStampFinger()
        {
            CancelInvoke(nameof(TweenStampFinger));
            HideClickFinger();
            _subFingerLocalTransformInfo.KillTween(false);
            Invoke(nameof(HideClickFinger), 0.1f);
        }

        /// <summary>
        /// Each tick shows the finger and moves the inner finger to "终点戳" in 0.2 s. It then returns
        /// over 0.5 s to the start pose chosen by the same ratio test as InitStampFinger. Skipped
        /// if the finger was never created or has been destroyed.
        /// </summary>
        private void TweenStampFinger()
        {
            if (_fingerObj != null)
            {
                _fingerObj.SetActive(true);
                _subFingerLocalTransformInfo.TweenTargetPosByDesc("终点戳", 0.2f, () =>
                {
                    if ((float) Screen.height / Screen.width < 0.59375f)
                    {
                        _subFingerLocalTransformInfo.TweenTargetPosByDesc("初始戳", 0.5f, null, Ease.OutQuad);
                    }
                    else
                    {
                        _subFingerLocalTransformInfo.TweenTargetPosByDesc("43初始戳", 0.5f, null, Ease.OutQuad);
                    }
                }, Ease.OutQuad);
            }
        }

        /// <summary>
        /// Unlike the stamp finger, the Animator runs here. complete runs when the finger object
        /// itself is clicked.
        /// </summary>
        public void ShowClickFinger(Vector2 screenPosition, Action complete = null, float size = 1f)
        {
            InitFinger();
            _fingerAnimator.enabled = true;
            SetFingerPosSize(screenPosition, size);
            _subFingerLocalTransformInfo.Set("初始");
            _fingerObj.SetActive(true);
            _fingerObj.AddClickEvent(true).SetAction((o, ce) => { complete?.Invoke(); }).Once();
        }

        /// <summary>
        /// ScreenToWorldPoint gets z 0 from the Vector2, so z is then set to the root's z plus 100.
        /// </summary>
        private void SetFingerPosSize(Vector2 screenPosition, float size)
        {
            var worldPosition = Camera.ScreenToWorldPoint(screenPosition);
            worldPosition.z = transform.position.z + 100f;
            _fingerObj.transform.position = worldPosition;
            _fingerObj.transform.localScale = Vector3.one * size;
        }

        /// <summary>
        /// Loads the finger once and records it with keep flag false. The parent is reset on every
        /// call because ShowClickFingerInGuideMask moves it under the guide click area.
        /// </summary>
        private void InitFinger()
        {
            if (_fingerObj == null)
            {
                _fingerObj = RM.Resources.LoadGameObject("Assets/Resources/CommonUI/GuideMask/手指.prefab", transform);
                _childCommonUi.Add(_fingerObj, false);
                _fingerLocalTransformInfo = _fingerObj.GetComponent<LocalTransformInfo>();
                _fingerAnimator = _fingerObj.GetComponentInChildren<Animator>();
                _subFingerLocalTransformInfo = _fingerAnimator.GetComponent<LocalTransformInfo>();
            }

            _fingerObj.transform.SetParent(transform);
        }

        public void HideClickFinger()
        {
            if (_fingerObj != null)
            {
                _fingerObj.SetActive(false);
            }
        }

        /// <summary>
        /// A guide mask must already exist, because the finger is moved under its click area. The
        /// "初始" pose of the outer LocalTransformInfo then replaces the position set from
        /// Vector2.zero.
        /// </summary>
        public void ShowClickFingerInGuideMask(float size = 1f)
        {
            ShowClickFinger(Vector2.zero, null, size);
            _fingerObj.transform.SetParent(_guideClickObj.transform);
            _fingerLocalTransformInfo.Set("初始");
        }

        /// <summary>
        /// Set by PlayGuideMask and run when the guide click area is clicked; a later guide
        /// replaces it.
        /// </summary>
        private Action _guideComplete;
        
        /// <summary>
        /// Places the circle from a screen point through Camera. AnchoredPositionShowGuideMask sets
        /// the anchored position directly, and both then play the same animation.
        /// </summary>
        public void ScreenPositionShowGuideMask(Vector2 screenPosition, Action complete = null, float scale = 3.5f, float n = 1f, Action showAction = null)
        {
            CreateGuideMask();
            screenPosition.SetUIPosition(_guideCircle, Camera);
            PlayGuideMask(complete, scale, n, showAction);
        }

        public void AnchoredPositionShowGuideMask(Vector2 anchoredPosition, Action complete = null, float scale = 3.5f, float n = 1f, Action showAction = null)
        {
            CreateGuideMask();
            _guideCircle.anchoredPosition = anchoredPosition;
            PlayGuideMask(complete, scale, n, showAction);
        }
        
        /// <summary>
        /// The circle shrinks from 30 to scale over 0.35 s, and only then is the click area shown,
        /// so a click during the animation cannot finish the guide. The click area is sized scale ×
        /// n: scale 3.5 and n 1.2 give 4.2, while the circle ends at 3.5.
        /// </summary>
        private void PlayGuideMask(Action complete = null, float scale = 3.5f, float n = 1f, Action showAction = null)
        {
            _guideComplete = complete;
            _guideMaskContainer.SetActive(true);
            var big = Vector3.one * scale;
            _guideClickObj.GetComponent<RectTransform>().anchoredPosition = _guideCircle.anchoredPosition;
            _guideClickObj.transform.localScale = big * n;
            _guideCircle.transform.localScale = new Vector3(30f, 30f, 1f);
            _guideCircle.DOScale(big, 0.35f).OnComplete(() =>
            {
                showAction?.Invoke();
                _guideClickObj.SetActive(true);
            }).SetUpdate(true);
        }

        /// <summary>
        /// Loads the mask once and links its click area to DownGuideCircle. Every call hides the
        /// click area and raises the mask to last sibling, so PlayGuideMask starts with no
        /// clickable target.
        /// </summary>
        private void CreateGuideMask()
        {
            if (_guideMaskContainer == null)
            {
                _guideMaskContainer = RM.AssetBundleResources.LoadGameObject("Assets/Resources/CommonUI/GuideMask/GuideMask.prefab", transform);
                _guideMaskContainer.transform.localScale = Vector3.one;
                _guideMaskContainer.GetComponent<RectTransform>().SetOffset(0, 0, 0, 0);
                _guideCircle = _guideMaskContainer.transform.Find("Circle").GetComponent<RectTransform>();
                _guideClickObj = _guideMaskContainer.transform.Find("Click").gameObject;
                _guideClickObj.AddComponent<ClickEvent>().SetAction(DownGuideCircle);
                _guideMaskContainer.transform.SetLocalZ(-550);
            }

            _guideClickObj.SetActive(false);
            _guideMaskContainer.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Runs the stored completion first, then hides the click area and grows the circle back to
        /// 30 before hiding the container. This tween has no SetUpdate(true), so unlike
        /// PlayGuideMask it follows Time.timeScale.
        /// </summary>
        private void DownGuideCircle(GameObject obj, ClickEvent ce)
        {
            _guideComplete?.Invoke();
            _guideClickObj.SetActive(false);
            _guideCircle.DOScale(new Vector3(30f, 30f, 1f), 0.35f).OnComplete(() => { _guideMaskContainer.SetActive(false); });
        }

        private ToastTip _toastTip;

        /// <summary>
        /// One toast is created on first use and then reused for each message.
        /// </summary>
        public void ShowToastTip(string message)
        {
            if (_toastTip == null)
            {
                _toastTip = (Instantiate(RM.LoadResourcesAssetBundle<GameObject>(TipHeadPath + "Normal/ToastTip.prefab"), transform))
                    .GetComponent<ToastTip>();
            }

            _toastTip.Play(message);
        }

        /// <summary>
        /// Builds a new reporter on every call, loaded explicitly from Resources and kept across
        /// scenes. IsShowingRel follows GlobalConfigManager.VirtualDebug.
        /// </summary>
        public Reporter ShowReporter()
        {
            var reporter = Instantiate(RM.LoadResourcesAssetBundle<GameObject>("CommonUI/Normal/Reporter", ".prefab", RMType.Resources))
                .GetComponent<Reporter>();
            reporter.gameObject.DontDestroyOnLoad();
            reporter.IsShowingRel = GlobalConfigManager.VirtualDebug;
            return reporter;
        }

        /// <summary>
        /// Matches by substring, so any scene whose name contains the Loading scene name clears the
        /// overlays marked false.
        /// </summary>
        private static void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
        {
            if (scene.name.Contains(SceneName.Loading.ToString()))
            {
                Instance.DestroyChildes();
            }
        }

        private PermissionTip _permission;

        /// <summary>
        /// When a tip is already open it is returned unchanged; content is applied only to a newly
        /// loaded tip.
        /// </summary>
        public PermissionTip ShowMicrophonePermission(string content)
        {
            if (_permission != null)
                return _permission;
            _permission = RM.Resources.LoadGameObject("CommonUI/Tip/PermissionTip.prefab", transform).GetComponent<PermissionTip>();
            _permission.SetTipContent(content);
            return _permission;
        }

        public void DestroyMicrophonePermission()
        {
            if (_permission != null)
            {
                Destroy(_permission.gameObject);
                _permission = null;
            }
        }
    }
}
