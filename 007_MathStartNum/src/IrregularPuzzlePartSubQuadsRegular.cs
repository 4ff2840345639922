/*
 * Gathers the cells of an irregular puzzle piece by walking from a start cell over the grid of
 * LrSubQuad columns. GetSubQuads stores the grid, then runs the recursive walk in
 * GetIrregularPuzzlePart. Before each step, IsNotContinueGetIrregular decides whether a cell may
 * join. The gathered cells are then sorted so those nearest the start come first.
 */
using System.Collections.Generic;
using UnityEngine;
using UtilityTools;

namespace MathStartNum
{
    public class IrregularPuzzlePartSubQuadsRegular : IPuzzlePartSubQuadsRegular
    {
        private int _getRandomNum;
        /// <summary>
        /// Cells gathered so far. The first entry sets the colour that every later cell must match,
        /// and GetSubQuads returns this same list after sorting it.
        /// </summary>
        List<SubQuad> _irregularSubQuad = new List<SubQuad>();
        private List<LrSubQuad> _subObjects;
        

        /// <summary>
        /// 不规则拼图块
        /// </summary>
        public void GetIrregularPuzzlePart(int mathNumber, int indexX, int indexY)
        {
            // A cell is rejected if it is missing, already allotted, already gathered or of
            // another colour. The start cell itself can be rejected, which leaves the list empty.
            if (IsNotContinueGetIrregular(indexX, indexY))
            {
                return;
            }

            _irregularSubQuad.Add(_subObjects[indexX].SubQuads[indexY]);
            // The walk only steps to the next Y in the same column and then to the next X, so a
            // matching cell reachable only by stepping back to a lower index is not gathered. For
            // example, from indexX 2 and indexY 3 it tries (2,4) and then (3,3).
            var nextIndex = indexY + 1;
            if (nextIndex < _subObjects[indexX].SubQuads.Count)
            {
                if (IsNotContinueGetIrregular(indexX, nextIndex))
                {
                }
                else
                {
                    GetIrregularPuzzlePart(mathNumber, indexX, nextIndex);
                }
            }

            nextIndex = indexX + 1;
            if (nextIndex < _subObjects.Count)
            {
                if (IsNotContinueGetIrregular(nextIndex, indexY))
                {
                }
                else
                {
                    GetIrregularPuzzlePart(mathNumber, nextIndex, indexY);
                }
            }
        }

        private bool IsNotContinueGetIrregular(int i, int j)
        {
            if (_subObjects[i].SubQuads[j] == null)
            {
                return true;
            }

            if (_subObjects[i].SubQuads[j].CurSubBase.IsAllot)
            {
                return true;
            }

            if (_irregularSubQuad.Contains(_subObjects[i].SubQuads[j]))
            {
                return true;
            }

            // The colour test is skipped while the list is empty, because the first cell has
            // nothing to compare with.
            if (_irregularSubQuad.Count > 0 &&
                !LazyNoMonoSingleton<PuzzleUtility>.Ins.CheckSameColor(_subObjects[i].SubQuads[j].CurSubBase.Color,
                    _irregularSubQuad[0].CurSubBase.Color))
            {
                return true;
            }

            return false;
        }

        public List<SubQuad> GetSubQuads(NumberBase numberBase, List<LrSubQuad> subObjects, int indexX, int indexY)
        {
            // The grid is stored before the walk because IsNotContinueGetIrregular reads it.
            _subObjects = subObjects;
            GetIrregularPuzzlePart(numberBase.MathNumber, indexX, indexY);
            //排序
            for (int m = 0; m < _irregularSubQuad.Count; m++)
            {
                for (int n = m + 1; n < _irregularSubQuad.Count; n++)
                {
                    var dis1 = Vector2.Distance(
                        new Vector2(_irregularSubQuad[m].CurSubBase.IndexX, _irregularSubQuad[m].CurSubBase.IndexY),
                        new Vector2(indexX, indexY));
                    var dis2 = Vector2.Distance(
                        new Vector2(_irregularSubQuad[n].CurSubBase.IndexX, _irregularSubQuad[n].CurSubBase.IndexY),
                        new Vector2(indexX, indexY));
                    if (dis1 > dis2)
                    {
                        var temp = _irregularSubQuad[m];
                        _irregularSubQuad[m] = _irregularSubQuad[n];
                        _irregularSubQuad[n] = temp;
                    }
                }
            }

            return _irregularSubQuad;
        }
    }
}
