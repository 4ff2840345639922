/*
 * Animates the panel from its current value to a target over a set time with an OutQuart ease,
 * after taking control from the manager. Glide turns a fling strength into a distance and a
 * duration, and the relative Glide adds an offset to the current value. Both pass into GlideTo,
 * which records the start, the end and the duration. Update then steps the animation each frame
 * while this controller holds control. A press pauses a running glide until release, and the glide
 * ends early at a hard limit or when the elastic pull-back outweighs its own step.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Talmenix.Uno.Lib
{
    /// <summary>
    /// 滑动滚动条
    /// </summary>
    public class ScrollPanelGlideController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,
        IScrollController
    {
        ScrollPanel _scrollPanel;

        /// <summary>
        /// 滑动灵敏度
        /// </summary>
        [Range(0.1f, 5f)] public float glideSensitivity = 1;

        /// <summary>
        /// This sits between the mouse controller's 0 and the elastic back controller's 1000. A
        /// drag therefore clears a glide, while a glide cannot clear a drag unless a compatibility
        /// rule joins them.
        /// </summary>
        public int Priority => 100;

        // 弹回控制器
        private ScrollPanelElasticBackController _backCtrl;

        /// <summary>
        /// _displacementTimeLeft counts down from _displacementTime, and their ratio gives the
        /// eased progress.
        /// </summary>
        private float _startVal, _endVal, _displacementTimeLeft, _displacementTime;
        /// <summary>
        /// Holds the value set on the previous frame, so the size of this frame's step can be
        /// compared with the pull-back.
        /// </summary>
        private float _lastVal;
        private bool _pause;

        public void SetScroll(ScrollPanel scroll)
        {
            _scrollPanel = scroll;
            // Looked up on the panel's object. When it is absent, Update skips the pull-back
            // check.
            _backCtrl = _scrollPanel.GetComponent<ScrollPanelElasticBackController>();
        }

        /// <summary>
        /// 滑动位
        /// </summary>
        /// <param name="intensity">距离 [0, 1]</param>
        /// <param name="direction"></param>
        /// <param name="doSnap"></param>
        public void Glide(float intensity, int direction, bool? doSnap = null)
        {
            // With snapping on, even a zero intensity goes ahead, so the panel settles on a
            // snapped value.
            if (!_scrollPanel.DoSnapPosition && intensity <= 0)
            {
                return;
            }

            intensity = Mathf.Clamp01(intensity);
            // The item size cancels out, leaving intensity^0.6 * 2 * sensitivity * viewport / 1.5.
            // For example, intensity 1, sensitivity 1 and viewport 600 give 800 units, and
            // (800/200)^(2/3) gives about 2.52 s, which lies inside the [1, 3] s clamp.
            float d0 = Mathf.Pow(intensity, 0.6f) * 2 * glideSensitivity *
                       (_scrollPanel.ViewportSize / _scrollPanel.ItemSize / 1.5f) * _scrollPanel.ItemSize;
            // 滑动时间
            float time = Mathf.Clamp(Mathf.Pow(d0 / 200, 2f / 3), 1, 3);
            // 滑动距离
            float dst = d0 * direction + _scrollPanel.GetScrollValue(ScrollPanel.CoordType.UI);

            GlideTo(ScrollPanel.CoordType.UI, dst, time, doSnap);
        }

        /// <summary>
        /// 滑动到
        /// </summary>
        /// <param name="coordType"></param>
        /// <param name="val"></param>
        /// <param name="time"></param>
        /// <param name="doSnap"></param>
        public void Glide(ScrollPanel.CoordType coordType, float val, float time, bool? doSnap = null)
        {
            float cur = _scrollPanel.GetScrollValue(coordType);
            GlideTo(coordType, cur + val, time, doSnap);
        }

        /// <summary>
        /// 滑动到
        /// </summary>
        /// <param name="coordType"></param>
        /// <param name="val"></param>
        /// <param name="time"></param>
        /// <param name="doSnap"></param>
        public void GlideTo(ScrollPanel.CoordType coordType, float val, float time, bool? doSnap = null)
        {
            // Does nothing when the manager refuses, for example while a drag holds control.
            if (!_scrollPanel.ScrollManager.TryTakeControll(this))
            {
                return;
            }

            _startVal = _scrollPanel.GetScrollValue(ScrollPanel.CoordType.UI);
            // World targets are converted, so the start and end values are both in UI units.
            _endVal = coordType == ScrollPanel.CoordType.World
                ? _scrollPanel.ConvertWorld2UIValue(val)
                : val;

            // An explicit doSnap overrides the panel's DoSnapPosition; null defers to it.
            if (doSnap ?? _scrollPanel.DoSnapPosition)
            {
                _endVal = _scrollPanel.GetSnappedUIValue(_endVal);
            }

            // Setting the time starts the animation in Update. A time of zero or less makes Update
            // release control on its next frame.
            _displacementTime = _displacementTimeLeft = time;
        }

        void Update()
        {
            if (_pause || !_scrollPanel ||
                !_scrollPanel.ScrollManager.IsInCharge(this))
            {
                return;
            }

            if (_displacementTimeLeft > 0)
            {
                _displacementTimeLeft = Mathf.Max(0, _displacementTimeLeft - Time.deltaTime);

                var uiVal = _scrollPanel.GetScrollValue(ScrollPanel.CoordType.UI);
                // 防止滑动到边界异常
                var min = _scrollPanel.GetMinScrollVal(true);
                var max = _scrollPanel.GetMaxScrollVal(true);
                if (!_scrollPanel.IsInfiniteScroll)
                {
                    // Stops once the panel sits at a hard limit and the target lies at or beyond
                    // that limit, so the glide does not keep pressing on the edge.
                    if ((uiVal <= min && _endVal <= min) || (uiVal >= max && _endVal >= max))
                    {
                        _displacementTimeLeft = 0;
                        _scrollPanel.ScrollManager.EndControll(this);
                        return;
                    }
                }

                // Progress 1 - left/total runs from 0 to 1. For example, with 3 s in total and 1.5
                // s left, OutQuart is evaluated at 0.5.
                var val = DOVirtual.EasedValue(_startVal, _endVal, 1 - _displacementTimeLeft / _displacementTime,
                    Ease.OutQuart);
                if (!_scrollPanel.IsInfiniteScroll)
                {
                    val = Mathf.Clamp(val, min, max);
                    if (_backCtrl)
                    {
                        // 和 弹回效果 作对
                        float backDelta = Mathf.Abs(_backCtrl.GetBackDelta());
                        float accDest = Mathf.Abs(val - _lastVal);
                        // The glide gives up when the elastic pull-back would move more than this
                        // frame's step, leaving the edge to the back controller.
                        if (backDelta != 0 && accDest < backDelta)
                        {
                            _displacementTimeLeft = 0;
                            _scrollPanel.ScrollManager.EndControll(this);
                            return;
                        }
                    }
                }

                _scrollPanel.SetScrollValue(this, val, ScrollPanel.CoordType.UI);

                _lastVal = val;
            }
            else
            {
                // Once finished, releasing control lets controllers with larger values, such as
                // the elastic back one, take over.
                _scrollPanel.ScrollManager.EndControll(this);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Only a glide that holds control is paused; a press at any other time leaves _pause
            // unchanged.
            if (!_scrollPanel.ScrollManager.IsInCharge(this))
            {
                return;
            }

            _pause = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _pause = false;
        }
    }
}
