/*
 * Takes a straight run of cells from one column of the grid. It starts at row indexY of column
 * indexX and ends before the length that PuzzleUtility.GetMAXLength computes from the number and
 * that column's size.
 */
using System.Collections.Generic;
using UtilityTools;

namespace MathStartNum
{
    /// <summary>
    /// 左右拼图子块寻找
    /// </summary>
    public class LrPuzzlePartSubQuadsRegular:IPuzzlePartSubQuadsRegular
    {
        private bool _isLimitSameColor;

        public void SetLimitSameColor(bool isLimit)
        {
        }

        public List<SubQuad> GetSubQuads(NumberBase numberBase, List<LrSubQuad> subObjects, int indexX, int indexY)
        {
            int maxLength =
                LazyNoMonoSingleton<PuzzleUtility>.Ins.GetMAXLength(numberBase.MathNumber, indexY,
                    subObjects[indexX].SubQuads.Count);
            // A result of -1 from GetMAXLength means no run is given. The null returned here makes
            // IsConformRule in PuzzlePartCreator reject the piece.
            if (maxLength == -1)
            {
                return null;
            }

            List<SubQuad> subQuads = new List<SubQuad>();
            // Cells are taken in increasing row order, so PuzzlePart later treats the start cell
            // as the first end and the last one as the other end.
            for (int i = indexY; i < maxLength; i++)
            {
                subQuads.Add(subObjects[indexX].SubQuads[i]);
            }

            return subQuads;
        }
    }
}
