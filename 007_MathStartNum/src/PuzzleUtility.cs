/*
 * Checks puzzle-part placement: whether a number fits from a start index within the cell count,
 * and whether the first MathNumber SubQuads are free and colour-compatible. Colour rules are set
 * once through InitCheckColor and kept in the singleton for later CheckSameColor calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UtilityTools;

namespace MathStartNum
{
    public class PuzzleUtility : LazyNoMonoSingleton<PuzzleUtility>
    {
        private bool _isLimitSameColor;
        private List<SameColor> _sameColors;

        /// <summary>
        /// 获取能布置的最大距离
        /// </summary>
        /// <param name="mathNum"></param>
        /// <param name="baseIndex"></param>
        /// <param name="objectNum">格子的数量</param>
        /// <returns></returns>
        public int GetMAXLength(int mathNum, int baseIndex, int objectNum)
        {
            // The end index is start plus length. For example, mathNum 3 and baseIndex 2 give 5,
            // which is kept when objectNum is 5 but becomes -1 when objectNum is 4.
            var max = mathNum + baseIndex;
            //防止数字超出边界
            if (max > objectNum)
            {
                max = -1;
            }

            return max;
        }
        //判断subQuads是否合法
        public bool IsConformPuzzlePartRule(NumberBase numberBase, List<SubQuad> subQuads, bool isLimitSameColor)
        {
            var result = true;
            // Needs at least MathNumber entries. It stops at the first quad that is null, already
            // allotted, or colour-incompatible with the first quad. Index 0 is known to be
            // non-null by the time later entries are read.
            for (var i = 0; i < numberBase.MathNumber; i++)
            {
                if (subQuads[i] == null)
                {
                    result = false;
                }
                else
                {
                    if (subQuads[i].CurSubBase.IsAllot)
                    {
                        result = false;
                    }

                    //如果限制相邻的颜色不相等，那么，如果第一个颜色和第二个颜色不相等时，就放弃选中
                    if (!CheckSameColor(subQuads[0].CurSubBase.Color, subQuads[i].CurSubBase.Color))
                    {
                        result = false;
                    }
                }

                if (!result)
                {
                    break;
                }
            }

            return result;
        }

        public void InitCheckColor(bool isLimitSameColor, List<SameColor> sameColors = null)
        {
            _isLimitSameColor = isLimitSameColor;
            _sameColors = sameColors;
        }

        public bool CheckSameColor(Color colorA, Color colorB)
        {
            if (_isLimitSameColor)
            {
                // With the limit on, two colours match when some SameColor group holds both, and
                // otherwise only when they are equal; with the limit off every pair matches.
                if (_sameColors != null && _sameColors.Any(t => t.Colors.Contains(colorA) && t.Colors.Contains(colorB)))
                {
                    return true;
                }
                if (colorA != colorB)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
