/*
 * Scrolls the panel by dragging. The pointer's movement is projected into the panel's plane, taken
 * along the scroll axis, converted to UI units and applied on each drag event. Control is taken at
 * drag start only for drags mostly along the axis, and released at drag end, when the recent
 * motion is handed to the glide controller as a fling. Past the limits of an elastic, non-infinite
 * panel the motion is damped and kept inside the hard limits. Update feeds the movement of each
 * frame into a three-entry buffer whose average sets the strength of the fling.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Talmenix.Uno.Lib
{
    /// <summary>
    /// 鼠标拖动滚动条
    /// </summary>
    public class ScrollPanelMouseController : MonoBehaviour, IPointerDownHandler, IBeginDragHandler,
        IDragHandler, IEndDragHandler, IScrollController
    {
        // 鼠标位置
        private Vector3 ptOld;

        private ScrollPanel _scrollPanel;
        private ScrollPanelGlideController _glider;

        private ScrollValBuffer _buffer;
        private float _lastVal;

        private Vector2 _mouseDownPos;

        /// <summary>
        /// Only a holder with a negative value can block this controller; incompatible holders with
        /// values of 0 or more are cleared when a drag starts.
        /// </summary>
        public int Priority => 0;

        public void SetScroll(ScrollPanel scroll)
        {
            _scrollPanel = scroll;
            // Dragging needs this flag off, and OnBeginDrag refuses to start while it is on.
            _scrollPanel.HardLimitScrollRange = false;
            _buffer = new ScrollValBuffer(3);
            _glider = scroll.GetComponent<ScrollPanelGlideController>();
            var canvas = _scrollPanel.GetComponentInParent<Canvas>();
            if (canvas)
            {
                // The canvas camera is used to project screen points onto the panel; without a
                // canvas, _cam stays null.
                _cam = canvas.worldCamera;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _mouseDownPos = eventData.position;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (_scrollPanel.HardLimitScrollRange)
            {
                ULog.Error("please turn ScrollPanel.HardLimitScrollRange to false!");
                return;
            }

            var offset = eventData.position - _mouseDownPos;
            offset.x = Mathf.Abs(offset.x);
            offset.y = Mathf.Abs(offset.y);
            // Equal offsets return for both modes, so a drag at exactly 45 degrees never scrolls.
            if (offset.x >= offset.y && _scrollPanel.ScrollModeValue == ScrollPanel.ScrollMode.Vertical)
            {
                return;
            }

            if (offset.x <= offset.y && _scrollPanel.ScrollModeValue == ScrollPanel.ScrollMode.Horizontal)
            {
                return;
            }


            if (!_scrollPanel.ScrollManager.TryTakeControll(this))
            {
                return;
            }

            // Starting from an empty buffer keeps a previous drag's motion out of this fling.
            _buffer.Clear();

            // 获取点击位置
            var rect = _scrollPanel.GetRectTransform();
            RectTransformUtility.ScreenPointToWorldPointInRectangle(
                rect, eventData.position, _cam, out ptOld);
        }

        Camera _cam;

        public void OnDrag(PointerEventData eventData)
        {
            if (!_scrollPanel.ScrollManager.IsInCharge(this))
            {
                return;
            }


            Vector3 curPt;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(
                _scrollPanel.GetRectTransform(), eventData.position, _cam, out curPt);

            var deltaPos = curPt - ptOld;
            var val = _scrollPanel.ScrollModeValue == ScrollPanel.ScrollMode.Horizontal ? deltaPos.x : deltaPos.y;
            val = _scrollPanel.ConvertWorld2UIValue(val);

            var curUIVal = _scrollPanel.GetScrollValue(ScrollPanel.CoordType.UI);
            if (_scrollPanel.Elastic && !_scrollPanel.IsInfiniteScroll)
            {
                float factor = 0;
                // Damping applies only when the value is at or past MinScrollVal or MaxScrollVal
                // and the move goes further outward. The factor is ((cur - soft) / (hard -
                // soft))^0.5. For example, with soft 0, hard -100 and cur -25 the factor is 0.5,
                // so the move keeps half its size; at the hard limit it keeps none.
                if (curUIVal <= _scrollPanel.MinScrollVal && val < 0)
                {
                    factor = ScrollHelper.GetElasticFactor(curUIVal, _scrollPanel.GetMinScrollVal(false),
                        _scrollPanel.GetMinScrollVal(true), 0.5f);
                }
                else if (curUIVal >= _scrollPanel.MaxScrollVal && val > 0)
                {
                    factor = ScrollHelper.GetElasticFactor(curUIVal, _scrollPanel.GetMaxScrollVal(false),
                        _scrollPanel.GetMaxScrollVal(true), 0.5f);
                }

                if (factor > 0)
                {
                    val *= 1 - factor;
                }

                // The position is held within the hard limits.
                val = Mathf.Clamp(curUIVal + val, _scrollPanel.GetMinScrollVal(true), _scrollPanel.GetMaxScrollVal(true)) - curUIVal;
                _scrollPanel.MoveScrollValue(this, val, ScrollPanel.CoordType.UI);
            }
            else
            {
                // Without elasticity, the value is clamped to MinScrollVal and MaxScrollVal, and
                // an infinite panel is not clamped at all.
                float dstVal = curUIVal + val;
                if (!_scrollPanel.IsInfiniteScroll)
                {
                    dstVal = Mathf.Clamp(dstVal, _scrollPanel.MinScrollVal, _scrollPanel.MaxScrollVal);
                }

                _scrollPanel.SetScrollValue(this, dstVal, ScrollPanel.CoordType.UI);
            }

            // ptOld moves on with every event, so each delta covers only the motion since the last
            // event.
            ptOld = curPt;
            // Update buffers only the latest event's move. If several drag events fall in one
            // frame, only the last one counts.
            _lastVal = val;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!_scrollPanel.ScrollManager.IsInCharge(this))
            {
                return;
            }

            // Control is released before the glide starts. Otherwise this controller's smaller
            // Priority value would block the glide controller unless a compatibility rule joins
            // them.
            _scrollPanel.ScrollManager.EndControll(this);


            // 模拟滑动
            if (_glider != null)
            {
                Vector3 endPt;
                RectTransformUtility.ScreenPointToWorldPointInRectangle(
                    _scrollPanel.GetRectTransform(), eventData.position, _cam, out endPt);
                // 最终位置
                var deltaPos = endPt - ptOld;
                var val = _scrollPanel.ScrollModeValue == ScrollPanel.ScrollMode.Horizontal ? deltaPos.x : deltaPos.y;
                val = _scrollPanel.ConvertWorld2UIValue(val);
                // 最后 3 帧移动的距离
                _buffer.SetVal(val);
                // For example, buffered moves of 10, 20 and 30 average 20, and on a 400-unit
                // viewport 20 * 4 / 400 gives a fling of strength 0.2 in the positive direction. A
                // zero average passes an intensity of 0, which glides only when snapping is on.
                val = _buffer.GetVal() * 4 / _scrollPanel.ViewportSize;
                val = Mathf.Clamp(val, -1, 1);
                _glider.Glide(Mathf.Abs(val), val > 0 ? 1 : -1);
            }
        }

        private void Update()
        {
            if (!_scrollPanel.ScrollManager.IsInCharge(this))
            {
                return;
            }

            // Runs only while dragging and records one entry per frame, with zero for frames that
            // had no drag event, so pausing before release weakens the fling.
            _buffer.SetVal(_lastVal);
            _lastVal = 0;
        }
    }
}
