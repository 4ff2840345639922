/*
 * Implements a recycling scroll list along one axis. A fixed pool of item objects, one more than
 * the viewport can show, is moved and refilled from a ScrollDataSourceBase as the container's
 * anchored position changes. Awake anchors the container to its start edge. Start builds the pool,
 * computes the scroll range and starting position, hands the panel to child IScrollController
 * components and installs an item selector. Controllers move the container through SetScrollValue
 * or MoveScrollValue, which ScrollManager gates, and read range, elastic limits and snap points
 * from the panel. LateUpdate notices changes in position, data length or item size and lays the
 * items out again.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Talmenix;

namespace Talmenix.Uno.Lib{
    public class ScrollPanel : MonoBehaviour
    {
        /// <summary>
        /// UI values are container anchoredPosition units; World values are lengths converted
        /// through the container's transform.
        /// </summary>
        public enum CoordType
        {
            UI,
            World
        }

        /// <summary>
        /// Read in Awake to fix _movingVector and the container anchors; Horizontal moves content
        /// along x, Vertical along y.
        /// </summary>
        public enum ScrollMode
        {
            Horizontal,
            Vertical
        }

        /// <summary>
        /// Chooses the starting scroll value, the snap grid shift kept in _scrollOffset, and the
        /// point that ItemIndex samples.
        /// </summary>
        public enum ScrollPivot
        {
            TopOrLeft,
            Center,
            BottomOrRight
        }

        /// <summary>
        /// Descend maps slot k to data index DataLength-1-k, so with 10 items slot 0 shows item 9.
        /// </summary>
        public enum DataArrangeMode
        {
            Ascend,
            Descend
        }

        public enum ItemSelectionMode
        {
            Click, Drag, Custom
        }

        /// <summary>
        /// Raised through FireSelectEvent, and only with a non-null item.
        /// </summary>
        public event Action<ScrollPanelItem> OnItemSelect;

        /// <summary>
        /// 显示的承载物，会被unity改变，不能手动更改位置
        /// </summary>
        [SerializeField]
        private RectTransform container;
        public RectTransform Container
        {
            get { return container; }
        }

        [SerializeField]
        private ScrollMode scrollMode;
        public ScrollMode ScrollModeValue
        {
            get { return scrollMode; }
            set
            {
                // Equal values return early, so ForceUpdate runs only on a real change.
                // ForceUpdate relies on the item pool built in Start.
                if (scrollMode == value) return;
                scrollMode = value;
                ForceUpdate();
            }
        }

        [SerializeField]
        private ScrollPivot scrollPivotMode;
        public ScrollPivot ScrollPivotValue
        {
            get { return scrollPivotMode; }
            set
            {
                if (scrollPivotMode == value) return;
                scrollPivotMode = value;
                ForceUpdate();
            }
        }

        [SerializeField]
        private DataArrangeMode dataArrangeMode;
        public DataArrangeMode DataArrangeModeValue
        {
            get { return dataArrangeMode; }
            set
            {
                if (dataArrangeMode == value) return;
                dataArrangeMode = value;
                ForceUpdate();
            }
        }

        /// <summary>
        /// Data index of the item under the pivot point. Example: vertical, TopOrLeft, ItemSize
        /// 100, scroll 200. The offset of 50 gives 250, floor(2.5) = 2, so the index is 2, or 7
        /// under Descend with 10 items.
        /// </summary>
        public int ItemIndex
        {
            get
            {
                // The pivot offset moves the sampling point from the container edge to the item
                // under the pivot; its sign follows the scroll direction, and the reversed data
                // order of Descend is applied to the index below.
                float directionFlag = GetScrollDirectionFlag();
                float offset = directionFlag * ItemSize / 2.0f;
                if (scrollPivotMode == ScrollPivot.Center)
                {
                    // Center samples mid-viewport, pulled back by half the snap offset: viewport
                    // 450 and offset 75 give 225 - 37.5 = 187.5.
                    offset = directionFlag * (ViewportSize / 2.0f - _scrollOffset / 2.0f);
                }
                else if (scrollPivotMode == ScrollPivot.BottomOrRight)
                {
                    offset = directionFlag * (ViewportSize - ItemSize / 2.0f);
                }
                float realScrollVal = CurrentScrollVal + offset;
                int scrollFlag = GetScrollDirectionFlag();
                // C# % keeps the dividend's sign, so slot -1 stays -1 and the next line wraps it
                // to DataLength-1. DataLength must be non-zero, because it is the divisor.
                int index = Mathf.FloorToInt(realScrollVal * scrollFlag / _dataSource.itemSize) % _dataSource.DataLength;
                if (index < 0) index += _dataSource.DataLength;
                if (dataArrangeMode == DataArrangeMode.Descend)
                {
                    index = _dataSource.DataLength - 1 - index;
                }
                return index;
            }
        }
        /// <summary>
        /// 无限滚动,为true时MinScrollVal返回值为0，不约束滚动范围从小到大滚动
        /// </summary>
        [SerializeField]
        private bool isInfiniteScroll;
        public bool IsInfiniteScroll
        {
            get { return isInfiniteScroll; }
            set { isInfiniteScroll = value; }
        }

        /// <summary>
        /// 结束滚动后是否需要往对应的对象上吸附
        /// </summary>
        [SerializeField]
        private bool doSnapPosition;
        public bool DoSnapPosition
        {
            get { return doSnapPosition; }
            set { doSnapPosition = value; }
        }


        [SerializeField, Range(0, 1)]
        private float elasticRange = 0.2f;
        /// <summary>
        /// 允许出现“弹性拖尾”现象，弹性范围占滚动容器大小的百分比，设置为0可以取消弹性范围
        /// </summary>
        public float ElasticRange
        {
            get { return elasticRange; }
            // Clamping keeps the elastic margin between none and one full viewport.
            set { elasticRange = Mathf.Clamp01(value); }
        }

        [SerializeField]
        private ItemSelectionMode itemSelectionMode;
        public ItemSelectionMode ItemSelectionModeValue
        {
            get { return itemSelectionMode; }
            set { itemSelectionMode = value; }
        }

        /// <summary>
        /// Awake keeps this as _dataSource only if it derives from ScrollDataSourceBase, and Start
        /// dereferences _dataSource without a check.
        /// </summary>
        [SerializeField]
        private ScriptableObject scrollDataSourceObject;

        private ScrollDataSourceBase _dataSource;
        public ScrollDataSourceBase DataSource
        {
            get { return _dataSource; }
        }


        /// <summary>
        /// Decides which IScrollController may move the panel; SetScrollValue and MoveScrollValue
        /// ignore controllers it rejects.
        /// </summary>
        public ScrollContrllerManager ScrollManager { get; private set; }
        /// <summary>
        /// Pool created once in Start; item i always shows slot scrollIndex+i, so items are reused
        /// as the slots shift.
        /// </summary>
        private ScrollPanelItem[] _items;
        /// <summary>
        /// Unit axis (right or up) that turns a scalar scroll value into an anchored position and
        /// back.
        /// </summary>
        private Vector3 _movingVector;
        /// <summary>
        /// Half an item, added to every item's position along the axis.
        /// </summary>
        private float _scrollPivot;
        /// <summary>
        /// Shift of the snap grid away from multiples of ItemSize, set for each pivot mode in Start
        /// and RecalculateScrollOffset.
        /// </summary>
        private float _scrollOffset;
        private Vector2 _lastPosition;
        /// <summary>
        /// Reused buffer, so GetSnappedUIValue allocates nothing per call.
        /// </summary>
        private float[] _snapCandidates = new float[3];
        private float _minScrollVal;
        private float _maxScrollVal;
        /// <summary>
        /// Values seen on the previous LateUpdate; a difference triggers ForceUpdate.
        /// </summary>
        private float _lastItemSize;
        private float _lastDataLength;
        private bool _inited;
        /// <summary>
        /// Optional start value in UI units; if set before Start, it replaces the pivot-based
        /// initial position.
        /// </summary>
        public float? initScrollVal;

        /// <summary>
        /// Zero when no data source is assigned.
        /// </summary>
        public float ItemSize { get { return _dataSource != null ? _dataSource.itemSize : 0; } }

        /// <summary>
        /// Viewport length along the scroll axis, measured in Start and in ForceUpdate.
        /// </summary>
        public float ViewportSize { get; private set; }


        public float CurrentScrollVal
        {
            get
            {
                return ScrollHelper.GetScrollValFromVector2(container.anchoredPosition);
            }
        }
        /// <summary>
        /// UI坐标系的最小值
        /// </summary>
        public float MinScrollVal
        {
            get
            {
                // In infinite mode both bounds report 0, while the raw _minScrollVal and
                // _maxScrollVal still feed GetMinScrollVal and GetMaxScrollVal.
                if (isInfiniteScroll) return 0;
                return _minScrollVal;
            }
        }
        /// <summary>
        /// UI坐标系的最大值
        /// </summary>
        public float MaxScrollVal
        {
            get
            {
                if (isInfiniteScroll) return 0;
                return _maxScrollVal;
            }
        }

        /// <summary>
        /// 是否有弹性拖尾
        /// </summary>
        public bool Elastic { get { return elasticRange > 0; } }
        /// <summary>
        /// When true and not in infinite mode, UpdateItemPositions clamps the container into
        /// [_minScrollVal, _maxScrollVal], which removes any elastic overshoot.
        /// </summary>
        public bool HardLimitScrollRange { get; set; }

        /// <summary>
        /// 取得最小滚动值，includeOtherFactors为true时计入弹性范围
        /// </summary>
        public float GetMinScrollVal(bool includeOtherFactors = false)
        {
            float val = _minScrollVal;
            if (!includeOtherFactors) return val;
            if (Elastic)
            {
                // With elasticRange 0.2 and viewport 500, each bound widens by 100.
                val -= elasticRange * ViewportSize;
            }
            return val;
        }

        /// <summary>
        /// 取得最大滚动值，includeOtherFactors为true时计入弹性范围
        /// </summary>
        public float GetMaxScrollVal(bool includeOtherFactors = false)
        {
            float val = _maxScrollVal;
            if (!includeOtherFactors) return val;
            if (Elastic)
            {
                val += elasticRange * ViewportSize;
            }
            return val;
        }


        public ScrollPanel()
        {
            // Created at construction, so ScrollManager exists before any controller receives the
            // panel in Start.
            ScrollManager = new ScrollContrllerManager();
        }

        protected void Awake()
        {
            // Any other ScriptableObject leaves _dataSource null.
            if (scrollDataSourceObject != null && scrollDataSourceObject is ScrollDataSourceBase)
            {
                _dataSource = scrollDataSourceObject as ScrollDataSourceBase;
            }
            _movingVector = scrollMode == ScrollMode.Horizontal ? Vector2.right : Vector2.up;

            if (scrollMode == ScrollMode.Vertical)
            {
                // For vertical mode, (1,1) minus up gives (1,0), halved to (0.5,0), plus up gives
                // top-centre anchors (0.5,1). Horizontal mode gets left-middle anchors (0,0.5).
                // Scroll value 0 therefore puts the content start at that edge.
                container.anchorMin = container.anchorMax = (Vector3.one - _movingVector) * 0.5f + _movingVector;
            }
            else
            {
                container.anchorMin = container.anchorMax = (Vector3.one - _movingVector) * 0.5f;
            }

            container.anchoredPosition = Vector2.zero;
        }

        protected void Start()
        {
            //初始化的时候要移除子对象
            if (!Application.isPlaying)
            {
                // Outside play mode, children are removed one at a time until none remain. In play
                // mode, Destroy is deferred to frame end, so indexing through the unchanged child
                // list reaches every child.
                while (container.childCount > 0)
                {
                    this.DoDestroy(container.GetChild(0).gameObject);
                }
            }
            else
            {
                for (int i = 0; i < container.childCount; i++)
                {
                    Destroy(container.GetChild(i).gameObject);
                }
            }

            Vector2 rectSize = GetRectTransform().rect.size;
            ViewportSize = scrollMode == ScrollMode.Horizontal ? rectSize.x : rectSize.y;
            // One extra item covers partly visible items at both ends: viewport 450 and ItemSize
            // 100 give ceil(4.5)+1 = 6. The pool is sized only here, and ForceUpdate does not
            // resize it.
            int itemCount = Mathf.CeilToInt(ViewportSize / ItemSize) + 1;
            _items = new ScrollPanelItem[itemCount];
            for (int i = 0; i < _items.Length; i++)
            {
                GameObject itemObject = Instantiate(_dataSource.templatePrefab, container, false);
                itemObject.name = "ScrollItem" + i;
                if (!Application.isPlaying)
                    itemObject.hideFlags = HideFlags.DontSave;
                _items[i] = itemObject.AddComponent<ScrollPanelItem>();
            }
            // By default GetComponentsInChildren returns only active components, including those
            // on this object itself.
            var cons = GetComponentsInChildren<IScrollController>();
            foreach (var c in cons)
            {
                c.SetScroll(this);
            }
            float edgeOneSide, edgeOtherSide;
            InvalidateScrollRange(out edgeOneSide, out edgeOtherSide);
            _lastDataLength = _dataSource.DataLength;
            _lastItemSize = ItemSize;

            float initValue;
            // With 10 vertical items of 100 and a viewport of 450, the far edge is 550. TopOrLeft
            // starts at 0 with offset 0, BottomOrRight at 550 with offset 50, and Center at 275
            // with offset 75.
            if (scrollPivotMode == ScrollPivot.TopOrLeft)
            {
                _scrollOffset = 0;
                initValue = edgeOneSide;
            }
            else if (scrollPivotMode == ScrollPivot.BottomOrRight)
            {
                _scrollOffset = ItemSize - ViewportSize % ItemSize;
                initValue = edgeOtherSide;
            }
            else
            {
                _scrollOffset = edgeOtherSide / 2 % ItemSize;
                initValue = edgeOtherSide / 2;
            }
            if (initScrollVal.HasValue)
            {
                initValue = initScrollVal.Value;
            }
            container.anchoredPosition = initValue * _movingVector;
            // Recording the position here stops the next LateUpdate from laying out the items a
            // second time.
            _lastPosition = container.anchoredPosition;
            UpdateItemPositions();

            // An inspector-set Custom mode is accepted only if ChangeItemSelectionMode<T>()
            // installed a custom selector before Start; otherwise Start throws.
            if (itemSelectionMode != ItemSelectionMode.Custom)
            {
                ChangeItemSelectionMode(itemSelectionMode);
            }
            else if (!_customItemSelectionModeSet)
            {
                throw new System.InvalidOperationException("不能单独设置ItemSelectionMode为Custom模式，应当在代码中手动调用ChangeItemSelectionMode<T>()方法改变为Custom模式！");
            }

            _inited = true;
        }

        /// <summary>
        /// Uses the same offsets Start chooses. BottomOrRight with ItemSize 100 and viewport 450
        /// gives 100 - 50 = 50, and a viewport that is an exact multiple gives a full ItemSize.
        /// </summary>
        private void RecalculateScrollOffset(float edgeOtherSide)
        {
            if (scrollPivotMode == ScrollPivot.TopOrLeft)
            {
                _scrollOffset = 0;
                return;
            }
            else if (scrollPivotMode == ScrollPivot.BottomOrRight)
            {
                _scrollOffset = ItemSize - ViewportSize % ItemSize;
                return;
            }
            // In horizontal mode edgeOtherSide is negative and float % keeps that sign, so -275 %
            // 100 = -75.
            _scrollOffset = edgeOtherSide / 2 % ItemSize;
        }
        /// <summary>
        /// 重新计算可滚动范围
        /// </summary>
        /// <param name="edgeOneSide"></param>
        /// <param name="edgeOtherSide"></param>
        private void InvalidateScrollRange(out float edgeOneSide, out float edgeOtherSide)
        {
            _scrollPivot = ItemSize / 2;
            int scrollFlag = GetScrollDirectionFlag();
            edgeOneSide = 0;
            // The range runs from 0 to content length minus viewport, signed by the direction
            // flag. Vertical 10×100 with viewport 450 gives [0,550]; horizontal gives [-550,0].
            // Content shorter than the viewport crosses 0 instead: 300 - 450 gives [-150,0].
            edgeOtherSide = (_dataSource.DataLength * _dataSource.itemSize - ViewportSize) * scrollFlag;
            _minScrollVal = Mathf.Min(edgeOneSide, edgeOtherSide);
            _maxScrollVal = Mathf.Max(edgeOneSide, edgeOtherSide);
        }


        /// <summary>
        /// 强制更新
        /// </summary>
        public void ForceUpdate()
        {
            // Re-measures the viewport and recomputes range, snap offset and layout while keeping
            // the current position.
            var rectSize = GetRectTransform().rect.size;
            ViewportSize = scrollMode == ScrollMode.Horizontal ? rectSize.x : rectSize.y;
            float edgeOneSide, edgeOtherSide;
            InvalidateScrollRange(out edgeOneSide, out edgeOtherSide);
            RecalculateScrollOffset(edgeOtherSide);
            UpdateItemPositions();
        }


        public void ChangeItemSelectionMode(ItemSelectionMode mode)
        {
            if (mode == ItemSelectionMode.Custom) throw new System.InvalidOperationException("不能单独设置Custom模式，应当调用ChangeItemSelectionMode<T>()方法！");
            ScrollPanelItemSelectorBase setter = null, remover = null;
            // The opposite built-in selector is removed, and an existing selector of the requested
            // kind is reused rather than added again.
            switch (mode)
            {
                case ItemSelectionMode.Click:
                    remover = gameObject.GetComponent<ScrollPanelItemSelectorDrag>();
                    setter = gameObject.GetComponent<ScrollPanelItemSelectorClick>();
                    if (setter == null) setter = gameObject.AddComponent<ScrollPanelItemSelectorClick>();
                    break;
                case ItemSelectionMode.Drag:
                    remover = gameObject.GetComponent<ScrollPanelItemSelectorClick>();
                    setter = gameObject.GetComponent<ScrollPanelItemSelectorDrag>();
                    if (setter == null) setter = gameObject.AddComponent<ScrollPanelItemSelectorDrag>();
                    break;
            }
            itemSelectionMode = mode;
            if (remover != null)
            {
                // Destroy takes effect only at frame end, so the remover is detached from the
                // panel first.
                remover.SetScroll(null);
                Destroy(remover);
            }
            if (setter != null)
            {
                setter.SetScroll(this);
            }
        }

        public void ChangeItemSelectionMode<T>() where T : ScrollPanelItemSelectorBase
        {
            // The flag is cleared first and set again only when T is neither built-in selector;
            // Start checks it for Custom mode.
            _customItemSelectionModeSet = false;
            // GetComponent returns a single selector, so each call removes at most one existing
            // selector.
            var remover = gameObject.GetComponent<ScrollPanelItemSelectorBase>();
            if (remover)
            {
                remover.SetScroll(null);
                Destroy(remover);
            }
            var setter = gameObject.AddComponent<T>();
            if (!setter) return;
            if (setter is ScrollPanelItemSelectorClick)
            {
                itemSelectionMode = ItemSelectionMode.Click;
            }
            else if (setter is ScrollPanelItemSelectorDrag)
            {
                itemSelectionMode = ItemSelectionMode.Drag;
            }
            else
            {
                itemSelectionMode = ItemSelectionMode.Custom;
                _customItemSelectionModeSet = true;
            }
            setter.SetScroll(this);
        }
        private bool _customItemSelectionModeSet;

        internal void FireSelectEvent(ScrollPanelItem item)
        {
            if (OnItemSelect != null && item != null)
                OnItemSelect(item);
        }

        /// <summary>
        /// 设置一个值，用这个值修改滚动容器的位置。与SetScrollVal()方法不同，这个方法意图积累移动的距离而不是覆盖现有值。
        /// </summary>
        public void MoveScrollValue(IScrollController controller, float val, CoordType type = CoordType.UI)
        {
            // The world delta is converted to UI units and added to the current UI value, so 200
            // plus -30 gives 170. The sum goes through SetScrollValue, which checks the controller
            // again.
            if (!ScrollManager.IsInCharge(controller)) return;
            if (type == CoordType.World)
            {
                val = ConvertWorld2UIValue(val);
            }
            val += GetScrollValue(CoordType.UI);
            SetScrollValue(controller, val, CoordType.UI);
        }

        /// <summary>
        /// 设置滚动容器的滚动值
        /// </summary>
        public void SetScrollValue(IScrollController controller, float val, CoordType type = CoordType.UI)
        {
            if (!ScrollManager.IsInCharge(controller)) return;
            if (type == CoordType.World)
            {
                val = ConvertWorld2UIValue(val);
            }
            // The cross axis is zeroed and nothing is clamped here. LateUpdate sees the new
            // position and lays out the items, clamping only under HardLimitScrollRange.
            container.anchoredPosition = val * _movingVector;
        }

        /// <summary>
        /// 取得滚动容器的滚动值，UI或世界坐标，方向为滚动方向
        /// </summary>
        public float GetScrollValue(CoordType type = CoordType.UI)
        {
            // World reads container.position, the world-space position, not a converted anchored
            // value.
            Vector2 val = type == CoordType.World ? (Vector2)container.position : container.anchoredPosition;
            if (scrollMode == ScrollMode.Horizontal)
            {
                return val.x;
            }
            return val.y;
        }


        private void LateUpdate()
        {
            // A change in data length or item size rebuilds range and layout through ForceUpdate;
            // a position change only lays the items out again. _lastPosition stores the value read
            // before UpdateItemPositions, so a hard-limit clamp registers as a change on the next
            // frame and triggers one more layout.
            int dataLength = _dataSource.DataLength;
            if (dataLength != _lastDataLength)
            {
                ForceUpdate();
            }
            _lastDataLength = dataLength;
            float itemSize = ItemSize;
            if (itemSize != _lastItemSize)
            {
                ForceUpdate();
            }
            _lastItemSize = itemSize;
            var currentPosition = container.anchoredPosition;
            if (currentPosition != _lastPosition)
            {
                UpdateItemPositions();
                _lastPosition = currentPosition;
            }
        }

        /// <summary>
        /// 取得吸附位置
        /// </summary>
        public float GetSnappedUIValue(float originVal)
        {
            // Outside infinite mode, values beyond the range are returned unchanged, leaving
            // overshoot handling to the caller.
            if (!isInfiniteScroll && (originVal < _minScrollVal || originVal > _maxScrollVal)) return originVal;
            // The grid point found by rounding is checked together with its neighbours one item
            // away, because _scrollOffset can move the rounded point away from originVal. ItemSize
            // 100, offset 75 and value 230 round to 2, giving candidates 275, 175 and 375; 275 is
            // nearest.
            float index = Mathf.Round(originVal / ItemSize);
            _snapCandidates[0] = index * ItemSize + _scrollOffset;
            _snapCandidates[1] = _snapCandidates[0] - ItemSize;
            _snapCandidates[2] = _snapCandidates[0] + ItemSize;
            float minDelta = float.MaxValue;
            int nearestPointIndex = -1;
            for (int i = 0; i < _snapCandidates.Length; i++)
            {
                float dist = Mathf.Abs(originVal - _snapCandidates[i]);
                // Strict < keeps the earlier candidate on ties. The index stays -1 only if every
                // distance is NaN, and originVal is then returned.
                if (dist < minDelta)
                {
                    minDelta = dist;
                    nearestPointIndex = i;
                }
            }
            if (nearestPointIndex < 0) return originVal;
            return _snapCandidates[nearestPointIndex];
        }

        /// <summary>
        /// 取得对应于父坐标系中的距离
        /// </summary>
        /// <param name="originVal"></param>
        /// <returns></returns>
        public float ConvertUI2WorldValue(float originVal)
        {
            // Treats the value as a length along the container's local x axis in either scroll
            // mode. TransformVector applies rotation and scale but not position.
            Vector2 val = new Vector2(originVal, 0);
            val = container.GetRectTransform().TransformVector(val.x, val.y, 0);
            return val.x;
        }
        /// <summary>
        /// 取得对应于父坐标系中的距离
        /// </summary>
        /// <param name="originVal"></param>
        /// <returns></returns>
        public Vector3 ConvertUI2WorldValue(Vector2 originVal)
        {
            Vector2 val = originVal;
            // The Vector2 assignment drops the result's z, so the returned vector has z 0.
            val = container.GetRectTransform().TransformVector(val.x, val.y, 0);
            return val;
        }
        /// <summary>
        /// 取得对应于本坐标系中的距离
        /// </summary>
        /// <param name="originVal"></param>
        /// <returns></returns>
        public float ConvertWorld2UIValue(float originVal)
        {
            // Inverse of ConvertUI2WorldValue(float), again along the local x axis.
            Vector2 val = new Vector2(originVal, 0);
            val = container.GetRectTransform().InverseTransformVector(val.x, val.y, 0);
            return val.x;
        }
        /// <summary>
        /// 取得对应于本坐标系中的距离
        /// </summary>
        /// <param name="originVal"></param>
        /// <returns></returns>
        public Vector2 ConvertWorld2UIValue(Vector3 originVal)
        {
            return container.GetRectTransform().InverseTransformVector(originVal);
        }


        private void UpdateItemPositions()
        {
            // Example: vertical, ItemSize 100, value 250. scrollIndex is 2, and items 0 to 5 take
            // slots 2 to 7 at y = -250, -350 … -750.
            float realValue = CurrentScrollVal;
            int dircFlag = GetScrollDirectionFlag();
            if (HardLimitScrollRange && !isInfiniteScroll)
            {
                realValue = Mathf.Clamp(realValue, _minScrollVal, _maxScrollVal);
                container.anchoredPosition = _movingVector * realValue;
            }
            // FloorToInt sends negative values to lower slots, so -30 becomes slot -1, which is
            // hidden unless infinite.
            int scrollIndex = Mathf.FloorToInt(realValue * dircFlag / _dataSource.itemSize);

            for (int i = 0; i < _items.Length; i++)
            {
                // Slots wrap modulo DataLength, so infinite mode repeats the data; negative
                // remainders are shifted into range.
                int index = (scrollIndex + i) % _dataSource.DataLength;
                if (index < 0) index += _dataSource.DataLength;
                if (dataArrangeMode == DataArrangeMode.Descend)
                {
                    index = _dataSource.DataLength - 1 - index;
                }
                _items[i].GetRectTransform().anchoredPosition = ((scrollIndex * _dataSource.itemSize + _scrollPivot + i * _dataSource.itemSize) * -dircFlag) * _movingVector;
                _items[i].DataIndex = index;   //不再通过事件获取index
                GameObject go = _items[i].gameObject;
                // SetData runs even for slots about to be hidden, using their wrapped index.
                _dataSource.SetData(go, index);
                bool goActive = go.activeInHierarchy;
                // Outside infinite mode, slots outside [0, DataLength) are hidden: with 10 items,
                // scrollIndex 8 and 6 items, slots 10 to 13 are hidden.
                bool scrollActive = isInfiniteScroll || (scrollIndex + i >= 0 && scrollIndex + i < _dataSource.DataLength);
                if (goActive != scrollActive)
                {
                    go.SetActive(scrollActive);
                }
            }
        }

        private RectTransform GetRectTransform() => ComponentExtension.GetRectTransform(this);

        /// <summary>
        /// 取得方向修正值
        /// </summary>
        private int GetScrollDirectionFlag()
        {
            // Horizontal advancing moves the container toward negative x, while vertical advancing
            // moves it toward positive y. Multiplying by this flag turns either into a positive
            // distance through the data.
            int scrollFlag = 1;
            if (scrollMode == ScrollMode.Horizontal)
            {
                scrollFlag = -scrollFlag;
            }
            return scrollFlag;
        }
    }

}
