/*
 * Drives a full-screen mask whose material scale animates from initialScale down to 0 (shrink,
 * mode 1) and back up (expand, mode 2) for scene transitions. The static Shrink, Expand and
 * SetMaskCenter get or create the single instance, store timing, callbacks and options in its
 * fields, then call Update once; after that Unity's per-frame Update moves currentTransitTime
 * toward targetTransitTime and writes _MaskScale. currentTransitMode is the shared state: 0 idle,
 * 1 shrinking, 2 expanding. UpdateSize keeps the mask square against the canvas and turns the
 * screen positions in options into normalised centres when the canvas size changes or a caller
 * forces it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


namespace Talmenix.Uno.Lib
{
    public partial class SceneTrans : LegitSingletonBase<SceneTrans>
    {
        /// <summary>
        /// Looked up once; the mask shader needs _MaskTex, _MaskScale and _MaskCenter for the
        /// SetTexture, SetFloat and SetVector calls below to show.
        /// </summary>
        private static readonly int MaskTex = Shader.PropertyToID("_MaskTex");
        private static readonly int MaskScale = Shader.PropertyToID("_MaskScale");
        private static readonly int MaskCenter = Shader.PropertyToID("_MaskCenter");

        /// <summary>
        /// Read by the field initialisers of Options, and of ExpandOptions except its maskColor, so
        /// a change affects only options created afterwards.
        /// </summary>
        public static Color defaultMaskColor = Color.clear;
        public static Texture2D defaultMaskTex = null;
        /// <summary>
        /// Eases are stored as object so either a DOTween Ease or an AnimationCurve fits; Update
        /// picks its branch with a type test.
        /// </summary>
        public static object defaultShrinkEase = Ease.Linear;
        public static object defaultExpandEase = Ease.InExpo;
        public static float defaultInitialScale = 3f;

        private Image maskImg;
        private Material maskMat;
        /// <summary>
        /// Seconds elapsed in the current phase, from 0 up to targetTransitTime; Shrink and Expand
        /// rescale it when the duration changes.
        /// </summary>
        private float currentTransitTime;
        private float targetTransitTime;
        private int currentTransitMode;
        private bool autoExpand;
        private Action onShrinkComplete;
        private Action onExpandComplete;
        /// <summary>
        /// Starts at (0,0), so the first UpdateSize with a non-zero canvas resizes the mask and
        /// recomputes both centres.
        /// </summary>
        private Vector2 cachedCanvasSize;
        private Options options = new Options();
        /// <summary>
        /// Centres in 0..1 mask space, (0.5,0.5) being the middle.
        /// </summary>
        private Vector2 calculatedShrinkCenter = Vector2.one * 0.5f;
        private Vector2 calculatedExpandCenter = Vector2.one * 0.5f;

        #region 静态方法

        /// <summary>
        /// Instantiates the Resources prefab only when _instance is unset, then returns _instance;
        /// every static entry point goes through here.
        /// </summary>
        static SceneTrans GetIns()
        {
            if (!_instance)
            {
                var go = Instantiate(Resources.Load<GameObject>("SceneTrans/SceneTransPrefab"));
                go.name = "(SceneTrans)";
            }
            return _instance;
        }

        /// <summary>
        /// 平滑替入遮罩,关卡切换,游戏开始,退出界面动画逻辑
        /// </summary>
        /// <param name="onShrinkComplete">平滑替入完成回调</param>
        /// <param name="overwriteAction">强制替入上一次の动画</param>
        /// <param name="transitionTime">平滑替入动画</param>
        /// <param name="autoExpand">替入遮罩自动执行扩张动画</param>
        /// <param name="options">细节配置(优先级比原来的高,比如之前设置的遮罩图片将被覆盖)</param>
        public static void Shrink(Action onShrinkComplete, bool overwriteAction=false,
                                  float transitionTime = 0.5f, bool autoExpand = true,
                                  Options options = null)
        { 
            var ins = GetIns();
            // Without overwriteAction a call during either phase is dropped entirely, callback and
            // options included.
            if (!overwriteAction && ins.IsRunning)
                return;

            // Zero or negative durations fall back to 0.5 seconds.
            if (transitionTime <= 0)
                transitionTime = 0.5f;
            
            var previousTransitTime = ins.targetTransitTime;
            ins.targetTransitTime = transitionTime;
            ins.autoExpand = autoExpand;
            
            ins.onShrinkComplete = onShrinkComplete;
            
            // options is replaced wholesale, not merged, so positions and eases from an earlier
            // call are dropped; texture and colour live on the material and image and persist
            // unless given again.
            if (options == null)
                options = new Options();
            
            ins.options = options;
            
            //设置扩张完成回调
            ins.onExpandComplete = options.onExpandComplete;

            //设置扩散遮罩图
            if (options.maskTex)
                ins.maskMat.SetTexture(MaskTex, options.maskTex);
            
            //alpha大于0 则认为设置生效, 不然保持之前的颜色
            if (options.maskColor.a>0)
                ins.maskImg.color = options.maskColor;

            // Carries progress over proportionally: 0.2 s into a 0.5 s phase becomes 0.4 s of a
            // new 1 s phase.
            ins.currentTransitTime = previousTransitTime <= 0
                ? 0
                : ins.currentTransitTime / previousTransitTime * ins.targetTransitTime;

            // Reversing an expansion mirrors the time so the scale continues: 0.4 s of 1 s
            // expanding (linear 0.4) resumes the shrink at 0.6 s, where 1 - 0.6 is also 0.4.
            if (ins.currentTransitMode == 2)
                ins.currentTransitTime = ins.targetTransitTime - ins.currentTransitTime;

            ins.currentTransitMode = 1;
            // Forced so this shrink's centre, its position or the middle, reaches the material
            // now.
            ins.UpdateSize(true);

            ins.maskImg.gameObject.SetActive(true);
            // Applies the first scale at once instead of waiting for the next frame; this call
            // also advances the time by Time.deltaTime.
            ins.Update();
        }

        /// <summary>
        /// 平滑扩张遮罩,关卡切换,游戏开始界面,退出界面动画逻辑
        /// </summary>
        /// <param name="overwriteAction">是否强制扩张上一个动画</param>
        /// <param name="transitionTime">平滑扩张时间</param>
        /// <param name="onComplete">扩张完成回调</param>
        /// <param name="options">细节配置,比如扩张动画,扩张起始位置(userful in 关卡打开,游戏主界面打开)</param>
        public static void Expand(bool overwriteAction = false,float transitionTime = 0.5f, Action onComplete = null, ExpandOptions options=null)
        {
            var ins = GetIns();
            if (!overwriteAction && ins.IsRunning)
                return;

            //如果扩张的时候刚好修改遮罩的一些设置,也支持
            if (options!=null)
            {
                if (options.maskTex)
                    ins.maskMat.SetTexture(MaskTex, options.maskTex);
            
                if (options.maskColor.a>0)
                    ins.maskImg.color = options.maskColor;

                if (options.expandEase != null)
                    ins.options.expandEase = options.expandEase;

                if (options.expandScreenPosition.HasValue)
                    ins.options.expandScreenPosition = options.expandScreenPosition;
                
            }

            // Replaces any onExpandComplete Shrink took from its options, even with null.
            ins.onExpandComplete = onComplete;
            
            
            var previousTransitTime = ins.targetTransitTime;
            // Unlike Shrink, a zero duration is kept, and the Update call below then finishes the
            // expansion at once because the clamped time equals the target.
            ins.targetTransitTime = transitionTime;
            
            ins.currentTransitTime = previousTransitTime <= 0
                ? 0
                : ins.currentTransitTime / previousTransitTime * ins.targetTransitTime;

            if (ins.currentTransitMode == 1)
                ins.currentTransitTime = ins.targetTransitTime - ins.currentTransitTime;

            ins.currentTransitMode = 2;
            // Without an expand position the material keeps its last centre unless the canvas size
            // changed.
            ins.UpdateSize(ins.options.expandScreenPosition.HasValue);
            
            ins.maskImg.gameObject.SetActive(true);
            ins.Update();
        }

        /// <summary>
        /// 设置当前(扩张时为扩张,否则为替入)遮罩中心的屏幕位置
        /// </summary>
        public static void SetMaskCenter(Vector2 screenPosition)
        {
            var ins = GetIns();
            // While idle the value lands in shrinkScreenPosition, which the next Shrink discards
            // with the rest of options.
            if (ins.currentTransitMode == 2)
                ins.options.expandScreenPosition = screenPosition;
            else
                ins.options.shrinkScreenPosition = screenPosition;
            // UpdateSize writes the centre only when the current mode matches the phase of the
            // position.
            ins.UpdateSize(true);
        }

        #endregion

        private bool IsRunning => currentTransitMode != 0;

        protected override void OnAwake()
        {
            // Survives scene loads so a transition can span a scene change.
            DontDestroyOnLoad(gameObject);

            maskImg = transform.GetComponentInChildren<Image>();
            maskImg.gameObject.SetActive(false);

            //实例化一个图片材质,用于遮罩效果
            maskMat = new Material(maskImg.material);
            // The copy keeps texture, scale and centre changes off the shared material asset.
            maskImg.material = maskMat;

            //发现有时候会小于实际,大于屏幕尺寸的大小
            var canvas = GetComponent<Canvas>();
            // Initial side is the larger canvas side times scaleFactor plus 5; the first
            // UpdateSize then sets it to the plain larger side.
            var canvasSize = canvas.GetRectTransform().sizeDelta;
            var max = Mathf.Max(canvasSize.x, canvasSize.y);
            maskImg.GetRectTransform().sizeDelta = new Vector2(max * canvas.scaleFactor +5, max * canvas.scaleFactor+5);
        }
        
        void Start()
        {
            UpdateSize();
        }

        void Update()
        {
            // Runs even when idle so resolution or orientation changes resize the mask.
            UpdateSize();
            if (currentTransitMode == 0)
                return;

            // Clamped so the last frame lands exactly on targetTransitTime, which the equality
            // test relies on.
            currentTransitTime = Mathf.Min(currentTransitTime + Time.deltaTime, targetTransitTime);
            if (currentTransitTime == targetTransitTime)
            {
                currentTransitTime = 0;
                if (currentTransitMode == 1)
                {
                    maskMat.SetFloat(MaskScale,0);
                    if (autoExpand)
                    {
                        currentTransitMode = 2;
                        // 0.5 s becomes 0.4 s; this also becomes the previous duration the next
                        // Shrink or Expand rescales from.
                        targetTransitTime *= 0.8f;//用更快的速度扩张遮罩
                        if (options.expandScreenPosition.HasValue)//如果设置了扩大的位置
                            maskMat.SetVector(MaskCenter, calculatedExpandCenter);
                    }
                    else
                        currentTransitMode = 0;
                    // The callback sees the next mode, so a transition it starts is left as it is.
                    onShrinkComplete?.Invoke();
                }
                else if (currentTransitMode == 2)
                {
                    //重置为初始尺寸
                    maskMat.SetFloat(MaskScale,options.initialScale);
                    // Cleared before the callback, so a Shrink or Expand called from it is
                    // accepted without overwriteAction.
                    currentTransitMode = 0;
                    onExpandComplete?.Invoke();
                    
                    //扩张动画完成后,适合的时机杀掉遮罩
                    // A transition that the callback started keeps the mask.
                    if (!IsRunning) Kill();
                }
            }
            else
            {
                // Below 1 here, since reaching the target is handled above.
                var rate = currentTransitTime / targetTransitTime;

                // DOTween values run from targetScale to 1 - targetScale, so shrinking goes 1 to 0
                // and expanding 0 to 1.
                float targetScale = currentTransitMode == 1 ? 1 : 0;
                
                var ease = currentTransitMode == 1 ? options.shrinkEase : options.expandEase;
             
                var calculatedScale = rate;
                // Curves and the linear fallback, used for any other value including null, give 0
                // to 1 and are flipped when shrinking; e.g. Ease.Linear at rate 0.25 shrinking
                // gives 0.75, times initialScale 3 a scale of 2.25.
                if (ease is Ease easeDg)//DTween
                    calculatedScale = DOVirtual.EasedValue(targetScale, 1 - targetScale, rate, easeDg);
                else if(ease is AnimationCurve curve)//AnimationCurve
                {
                    calculatedScale = curve.Evaluate(rate);
                    
                    if(currentTransitMode == 1)
                        calculatedScale = 1-calculatedScale;
                }
                else if (currentTransitMode == 1)
                    calculatedScale = 1-calculatedScale;


                // So initialScale is the scale at the start of a shrink and at the end of an
                // expansion.
                maskMat.SetFloat(MaskScale, options.initialScale*calculatedScale);
            }
        }

        /// <summary>
        /// 适配屏幕方向切换等
        /// </summary>
        void UpdateSize(bool forceUpdateScreenPositions=false)
        { 
            //发现有时候会小于实际,大于屏幕尺寸的大小
            var canvasSize = transform.GetRectTransform().sizeDelta;
            
            // Any size change forces the centres to be recomputed, because they are normalised to
            // the mask side.
            if (canvasSize != cachedCanvasSize)
            {
                cachedCanvasSize = canvasSize;
                var max = Mathf.Max(cachedCanvasSize.x, cachedCanvasSize.y);
                maskImg.GetRectTransform().sizeDelta = new Vector2(max, max);
                forceUpdateScreenPositions = true;//强制更新中心点位置
            }
            
            //设备方向(设备分辨率有变化)更改后重新强制更新下中心点
            if (forceUpdateScreenPositions)
            {
                // Each centre is recomputed whenever its position is set but written only during
                // its own phase; without a position the active phase falls back to the middle.
                var max = Mathf.Max(cachedCanvasSize.x, cachedCanvasSize.y);
                if (options.shrinkScreenPosition.HasValue)
                {
                    calculatedShrinkCenter = CalculateMaskCenter(options.shrinkScreenPosition.Value, max);
                    if (currentTransitMode == 1)
                        maskMat.SetVector(MaskCenter, calculatedShrinkCenter);
                }
                else if (currentTransitMode == 1)
                    maskMat.SetVector(MaskCenter, Vector2.one * 0.5f);
                
                
                if (options.expandScreenPosition.HasValue)
                {
                    calculatedExpandCenter = CalculateMaskCenter(options.expandScreenPosition.Value,max);
                    
                    if (currentTransitMode == 2)
                        maskMat.SetVector(MaskCenter, calculatedExpandCenter);
                }
                else if (currentTransitMode == 2)
                    maskMat.SetVector(MaskCenter, Vector2.one * 0.5f);
            }
        }

        /// <summary>
        /// 计算遮罩中心位置
        /// </summary>
        Vector2 CalculateMaskCenter(Vector2 screenPos,float maxSize)
        {
            // Maps the screen point into mask space with no camera, shifts by pivot times side so
            // the origin is the bottom-left corner, then divides by the side: pivot (0.5,0.5),
            // side 1000, local (100,-200) gives (600,300), then (0.6,0.3).
            var maskRect = maskImg.rectTransform;
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(maskRect, screenPos, null, out var localPoint))
            {
                var pivotOffset = maskRect.pivot * maxSize;
                localPoint += pivotOffset;
                localPoint /= maxSize;
                return localPoint;
            }
            // Used when the point cannot be mapped onto the mask's plane.
            return Vector2.one * 0.5f;
        }
    }
}
