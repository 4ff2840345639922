/*
 * Takes a straight run of cells across columns. It uses row indexY from column indexX up to the
 * length that PuzzleUtility.GetMAXLength computes from the number and the column count.
 */
using System.Collections.Generic;
using UtilityTools;

namespace MathStartNum
{
    public class UdPuzzlePartSubQuadsRegular:IPuzzlePartSubQuadsRegular
    {
        public void SetLimitSameColor(bool isLimit)
        {
        }

        public List<SubQuad> GetSubQuads(NumberBase numberBase, List<LrSubQuad> subObjects, int indexX, int indexY)
        {
            int maxLength = LazyNoMonoSingleton<PuzzleUtility>.Ins.GetMAXLength(numberBase.MathNumber, indexX,
                subObjects.Count);
            // A result of -1 gives null, which PuzzlePartCreator rejects.
            if (maxLength == -1)
            {
                return null;
            }

            List<SubQuad> subQuads = new List<SubQuad>();
            // Cells are taken in increasing column order, so the start cell is first.
            for (int i = indexX; i < maxLength; i++)
            {
                subQuads.Add(subObjects[i].SubQuads[indexY]);
            }

            return subQuads;
        }
    }
}
