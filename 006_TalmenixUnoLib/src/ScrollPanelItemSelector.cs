/*
 * Raises a panel's select event for the item under the pointer, in two variants that share a panel
 * reference set through SetScroll. The click selector records the item hit on press and fires on
 * release if the pointer moved no more than a tolerance scaled to the screen. The drag selector
 * fires when a drag begins that is not mostly along the panel's scroll axis, so dragging along the
 * axis still scrolls. Both search the parents of each raycast hit for a ScrollPanelItem, keep the
 * first one found, and clear it when the app pauses.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Talmenix.Uno.Lib
{
    public abstract class ScrollPanelItemSelectorBase : MonoBehaviour
    {
        protected ScrollPanel _scrollPanel;

        public void SetScroll(ScrollPanel scroll)
        {
            _scrollPanel = scroll;
        }
    }

    /// <summary>
    /// 选择器：通过点击
    /// </summary>
    public class ScrollPanelItemSelectorClick : ScrollPanelItemSelectorBase, IPointerDownHandler, IPointerUpHandler
    {
        private ScrollPanelItem _item;
        private Vector2 _lastPos;
        private float _tolerance;

        private void Awake()
        {
            // The 5-pixel tolerance scales with screen width relative to 1366; for example, it
            // becomes 10 on a screen 2732 wide.
            _tolerance = 5 * Screen.width / 1366f;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // 获取触碰到的物体
            var results = UniversalRaycaster.Cast(Physics.DefaultRaycastLayers);
            // With no hit, the click selector keeps whatever _item already holds; OnPointerUp
            // clears it on every release.
            if (results.Count <= 0)
            {
                return;
            }

            foreach (var v in results)
            {
                var item = v.gameObject.GetComponentInParent<ScrollPanelItem>();
                if (item != null)
                {
                    _item = item;
                    _lastPos = eventData.position;
                    break;
                }
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // _item is cleared afterwards in every case, so each press selects at most once.
            if (_item && Vector2.Distance(eventData.position, _lastPos) <= _tolerance)
            {
                _scrollPanel.FireSelectEvent(_item);
            }

            _item = null;
        }

        void OnApplicationPause(bool pauseStatus)
        {
            _item = null;
        }
    }

    /// <summary>
    /// 选择器：通过拖动
    /// </summary>
    public class ScrollPanelItemSelectorDrag : ScrollPanelItemSelectorBase, IPointerDownHandler, IBeginDragHandler,
        IEndDragHandler
    {
        private ScrollPanelItem _item;
        private Vector2 _mouseDownPos;

        public void OnPointerDown(PointerEventData eventData)
        {
            // A tap ends no drag, so its item is dropped here, before the new press is cast.
            _item = null;
            // 获取触碰到的物体
            var results = UniversalRaycaster.Cast(Physics.DefaultRaycastLayers);
            if (results.Count <= 0)
            {
                return;
            }

            foreach (var v in results)
            {
                var item = v.gameObject.GetComponentInParent<ScrollPanelItem>();
                if (item != null)
                {
                    _item = item;
                    _mouseDownPos = eventData.position;
                    break;
                }
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!_item)
            {
                return;
            }

            var offset = eventData.position - _mouseDownPos;
            offset.x = Mathf.Abs(offset.x);
            offset.y = Mathf.Abs(offset.y);
            // Returns when the drag runs mostly along the scroll axis, leaving it to scroll. A
            // diagonal drag with equal offsets passes both checks and selects.
            if (offset.x < offset.y && _scrollPanel.ScrollModeValue == ScrollPanel.ScrollMode.Vertical)
            {
                return;
            }

            if (offset.x > offset.y && _scrollPanel.ScrollModeValue == ScrollPanel.ScrollMode.Horizontal)
            {
                return;
            }

            _scrollPanel.FireSelectEvent(_item);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _item = null;
        }

        void OnApplicationPause(bool pauseStatus)
        {
            _item = null;
        }
    }
}
