/*
 * Pulls an elastic, non-infinite panel back inside its limits once it has been pushed past them.
 * Each frame it works out the pull-back step and takes control from the manager only while a step
 * is needed. It then moves the panel by that step and gives control back once the value is inside
 * the limits.
 */
using UnityEngine;

namespace Talmenix.Uno.Lib
{
    public class ScrollPanelElasticBackController : MonoBehaviour, IScrollController
    {
        private ScrollPanel _scrollPanel;

        /// <summary>
        /// As 1000, any incompatible holder with a smaller value blocks this controller from taking
        /// control.
        /// </summary>
        public int Priority => 1000;

        [Range(0f, 1f)] [SerializeField]
        float _backFactor = 0.8f;

        public void SetScroll(ScrollPanel scroll)
        {
            this._scrollPanel = scroll;
        }

        void Update()
        {
            if (!_scrollPanel || !_scrollPanel.Elastic || _scrollPanel.IsInfiniteScroll)
            {
                return;
            }

            float backDelta = GetBackDelta();
            if (backDelta == 0)
            {
                if (_scrollPanel.ScrollManager.IsInCharge(this))
                {
                    _scrollPanel.ScrollManager.EndControll(this);
                }

                return;
            }

            if (!_scrollPanel.ScrollManager.IsInCharge(this))
            {
                if (!_scrollPanel.ScrollManager.TryTakeControll(this))
                {
                    return;
                }
            }

            _scrollPanel.MoveScrollValue(this, backDelta, ScrollPanel.CoordType.UI);
        }

        /// <summary>
        /// Uses the limits from GetMinScrollVal(false) and GetMaxScrollVal(false), with a 0.01 dead
        /// zone. Each call removes (1 - _backFactor) of the overshoot. For example, with min 0, cur
        /// -100 and a factor of 0.8, the target is -80 and the result is +20.
        /// </summary>
        public float GetBackDelta()
        {
            float min = _scrollPanel.GetMinScrollVal(false);
            float max = _scrollPanel.GetMaxScrollVal(false);
            float cur = _scrollPanel.GetScrollValue(ScrollPanel.CoordType.UI);

            if (cur < min - 0.01f)
            {
                float delta = cur - min;
                delta *= _backFactor;
                float target = min + delta;
                return target - cur;
            }

            if (cur > max + 0.01f)
            {
                float delta = cur - max;
                delta *= _backFactor;
                float target = max + delta;
                return target - cur;
            }

            return 0;
        }
    }
}
