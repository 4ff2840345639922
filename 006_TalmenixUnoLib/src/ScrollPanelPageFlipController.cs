/*
 * Moves the panel by whole pages and plays a preview scroll by driving the glide controller
 * instead of moving the panel itself. A page is customPageSize items, or as many whole items as
 * fit in the viewport. ShowOff glides to the far limit and back again after a pause. In infinite
 * mode it instead glides forward by the whole data length.
 */
using DG.Tweening;
using UnityEngine;

namespace Talmenix.Uno.Lib
{
    /// <summary>
    /// 翻页机制
    /// </summary>
    [RequireComponent(typeof(ScrollPanelGlideController))]
    public class ScrollPanelPageFlipController : MonoBehaviour, IScrollController
    {
        public int customPageSize = 0;
        public float turnDuration = 1f;

        private ScrollPanel _scrollPanel;
        private ScrollPanelGlideController _glider;

        public int Priority => 50;

        public void SetScroll(ScrollPanel scroll)
        {
            _scrollPanel = scroll;
            _glider = scroll.GetComponent<ScrollPanelGlideController>();
        }

        public void Move(int direction)
        {
            // For example, a viewport of 500 and an item size of 120 give 4 whole items, so one
            // page moves 480 UI units.
            int pageSize = customPageSize > 0
                ? customPageSize
                : Mathf.FloorToInt(_scrollPanel.ViewportSize / _scrollPanel.ItemSize);
            Move(direction, pageSize, turnDuration);
        }

        private void Move(int direction, float pageSize, float duration)
        {
            if (direction == 0)
            {
                return;
            }

            // Only the sign of direction matters, and zero does nothing.
            direction = direction > 0 ? 1 : -1;

            _glider.Glide(ScrollPanel.CoordType.UI, pageSize * _scrollPanel.ItemSize * direction, duration);
        }

        /// <summary>
        /// 预览ScrollPanel
        /// 引导用户滑动 & 提示用户可滑动 & 不影响游戏
        /// </summary>
        public void ShowOff(float showDuration = 0.5f, float stayDuration = 0.5f, float backDuration = 1, bool inverseDirection = false)
        {
            // 无限循环
            if (_scrollPanel.IsInfiniteScroll)
            {
                var pageCount = _scrollPanel.DataSource.DataLength;
                var direction = inverseDirection ? -1 : 1;
                // Moves DataLength items over the show and back times combined, with no return
                // glide.
                Move(direction, pageCount, showDuration + backDuration);
            }
            // 普通滑动
            else
            {
                var curVal = _scrollPanel.CurrentScrollVal;
                var tarVal = inverseDirection ? _scrollPanel.MinScrollVal : _scrollPanel.MaxScrollVal;

                // If the panel is already at the target limit, the preview heads for the opposite
                // limit instead.
                if (curVal == tarVal)
                {
                    tarVal = inverseDirection ? _scrollPanel.MaxScrollVal : _scrollPanel.MinScrollVal;
                }

                
                // Snapping is turned off so the glide reaches the limit exactly. After the show
                // time plus the stay time, a timer glides back to the starting value.
                _glider.GlideTo(ScrollPanel.CoordType.UI, tarVal, showDuration, false);
                TimerSystem.Timeout(this, showDuration + stayDuration,
                    () => { _glider.GlideTo(ScrollPanel.CoordType.UI, curVal, backDuration, false); });
            }
        }

        public void ShowOffDefault()
        {
            ShowOff(0.5f, 0.5f, 1, false);
        }
    }
}
