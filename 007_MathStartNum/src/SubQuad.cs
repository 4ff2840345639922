/*
 * Holds per-cell data for puzzle grid squares and drives each square's renderer and its four sets
 * of dotted border lines. SubBase stores the cell's object, colour, allotment flag and grid
 * indices. SubQuad shows or hides border lines by side and keeps ShowedDottedLines as a running
 * list of the line objects it has switched on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MathStartNum
{
    /// <summary>
    /// SubObject的基础节点数据
    /// </summary>
    [System.Serializable]
    public class SubBase
    {
        /// <summary>
        /// 该"格子"对象
        /// </summary>
        public GameObject Go;

        /// <summary>
        /// 该格子的显示颜色
        /// </summary>
        public Color Color;

        /// <summary>
        /// 是否已经分配
        /// </summary>
        public bool IsAllot;

        /// <summary>
        /// 相对SubObject状态下的下标
        /// </summary>
        public int IndexX;

        /// <summary>
        /// 相对SubObject状态下的下标
        /// </summary>
        public int IndexY;

        /// <summary>
        /// 判断当前节点的下标y+下标x之和 是否是比 传进去的subBase大
        /// </summary>
        /// <param name="otherSubBase"></param>
        public bool IsIndexXAddIndexYBigger(SubBase otherSubBase)
        {
            // This is a strict comparison of index sums. For example, (2,1) against (1,1) gives 3
            // > 2, so true; (2,0) against (1,1) ties at 2, so false.
            var thisValue = IndexX + IndexY;
            var otherValue = otherSubBase.IndexX + otherSubBase.IndexY;
            if (thisValue > otherValue)
            {
                return true;
            }

            return false;
        }
    }


    /// <summary>
    /// ui层级的小方格
    /// </summary>
    [System.Serializable]
    public class SubQuad : MonoBehaviour
    {
        public enum DottedLineType
        {
            Left,
            Down,
            Right,
            Up
        }

        public SubBase CurSubBase;
        /// <summary>
        /// Each array holds the line objects for one side. Every entry must be non-null, because
        /// SetArrayActive calls SetActive on each one.
        /// </summary>
        public GameObject[] LeftDottedLine;
        public GameObject[] RightDottedLine;
        public GameObject[] UpDottedLine;
        public GameObject[] DownDottedLine;
        private Renderer _renderer;

        /// <summary>
        /// 获取该Quad当前显示的虚线
        /// </summary>
        public List<GameObject> ShowedDottedLines { get; private set; }


        private void Awake()
        {
            // The renderer is cached here, so SetEnableRender only works after Awake and needs a
            // Renderer on this GameObject.
            _renderer = this.GetComponent<Renderer>();
        }

        public void SetEnableRender(bool isEnable)
        {
            _renderer.enabled = isEnable;
        }

        public void HideAllDottedLine()
        {
            SetDottedLineActive(DottedLineType.Up, false);
            SetDottedLineActive(DottedLineType.Down, false);
            SetDottedLineActive(DottedLineType.Left, false);
            SetDottedLineActive(DottedLineType.Right, false);
        }

        /// <summary>
        /// Every side is switched on first and the excluded sides are then switched off, so
        /// excluded lines end inactive and out of ShowedDottedLines. For example, excluding Left
        /// shows Up, Down and Right.
        /// </summary>
        public void ShowAllDottedLine(params DottedLineType[] exclude)
        {
            SetDottedLineActive(DottedLineType.Up, true);
            SetDottedLineActive(DottedLineType.Down, true);
            SetDottedLineActive(DottedLineType.Left, true);
            SetDottedLineActive(DottedLineType.Right, true);
            for (var i = 0; i < exclude.Length; i++)
            {
                SetDottedLineActive(exclude[i], false);
            }
        }

        public void SetDottedLineActive(DottedLineType dottedLineType, bool isActive)
        {
            switch (dottedLineType)
            {
                case DottedLineType.Left:
                    SetArrayActive(LeftDottedLine, isActive);
                    break;
                case DottedLineType.Down:
                    SetArrayActive(DownDottedLine, isActive);
                    break;
                case DottedLineType.Right:
                    SetArrayActive(RightDottedLine, isActive);
                    break;
                case DottedLineType.Up:
                    SetArrayActive(UpDottedLine, isActive);
                    break;
                default:
                    // Only the four named sides are handled; any other value cast to this enum
                    // throws.
                    throw new ArgumentOutOfRangeException(nameof(dottedLineType), dottedLineType, null);
            }
        }

        private void SetArrayActive(GameObject[] array, bool isActive)
        {
            for (var i = 0; i < array.Length; i++)
            {
                array[i].SetActive(isActive);
            }

            // The list is created lazily, so ShowedDottedLines stays null until a side is first
            // set.
            if (ShowedDottedLines == null)
            {
                ShowedDottedLines = new List<GameObject>();
            }

            if (isActive)
            {
                // Showing appends the whole array without checking for entries already listed, so
                // showing a side twice lists its lines twice. Each hide removes one occurrence per
                // line.
                ShowedDottedLines.AddRange(array);
            }
            else
            {
                for (var i = array.Length - 1; i >= 0; i--)
                {
                    if (ShowedDottedLines.Contains(array[i]))
                    {
                        ShowedDottedLines.Remove(array[i]);
                    }
                }
            }
        }

        void Start()
        {
        }

        void Update()
        {
        }
    }
}
