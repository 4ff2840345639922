/*
 * Builds one PuzzlePart for a NumberBase at a grid cell. Create picks a cell-gathering rule by
 * classify type and asks it for candidate cells. CreatePuzzlePart then checks that the first
 * MathNumber candidates exist, are free and share the first cell's colour. If they pass, it makes
 * a new object under the parent, places it at the centre of those cells, moves the cells under it
 * and marks them allotted. SetParent and SetSubObjects must be called before Create, and Create
 * returns null when the candidates fail the check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UtilityTools;
using UtilityTools.Project;

namespace MathStartNum
{
    /// <summary>
    /// 单个拼图块制造着
    /// </summary>
    public class PuzzlePartCreator : IPuzzlePartDirectorBase
    {
        private Transform _puzzleParentTransform;
        private IPuzzlePartSubQuadsRegular _puzzlePartSubQuadsRegular;
        private List<LrSubQuad> _subObjects;

        public void SetParent(Transform transform)
        {
            _puzzleParentTransform = transform;
        }

        public void SetSubObjects(List<LrSubQuad> subObjects)
        {
            _subObjects = subObjects;
        }

        public PuzzlePart Create(NumberBase numberBase, int indexX, int indexY)
        {
            // A new rule object is made on every call, so state a rule keeps during one search
            // does not carry over to the next piece.
            switch (numberBase.ClassifyType)
            {
                case PuzzlePartClassifyType.Lr:
                    _puzzlePartSubQuadsRegular = new LrPuzzlePartSubQuadsRegular();
                    break;
                case PuzzlePartClassifyType.Ud:
                    _puzzlePartSubQuadsRegular = new UdPuzzlePartSubQuadsRegular();
                    break;
                case PuzzlePartClassifyType.Irregular:
                    _puzzlePartSubQuadsRegular = new IrregularPuzzlePartSubQuadsRegular();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return CreatePuzzlePart(numberBase,
                _puzzlePartSubQuadsRegular.GetSubQuads(numberBase, _subObjects, indexX, indexY));
        }

        private bool IsConformRule(NumberBase numberBase, List<SubQuad> subQuads)
        {
            if (subQuads == null)
            {
                return false;
            }

            // Too few candidates fail the check; any candidates beyond MathNumber are ignored.
            if (subQuads.Count < numberBase.MathNumber)
            {
                return false;
            }

            bool isConform = true;
            // The loop stops at the first failing cell.
            for (int i = 0; i < numberBase.MathNumber; i++)
            {
                if (subQuads[i] == null)
                {
                    isConform = false;
                }
                else
                {
                    if (subQuads[i].CurSubBase.IsAllot)
                    {
                        isConform = false;
                    }

                    // Every cell is compared with cell 0, so the i = 0 pass compares cell 0 with
                    // itself.
                    if (!LazyNoMonoSingleton<PuzzleUtility>.Ins.CheckSameColor(subQuads[0].CurSubBase.Color,
                        subQuads[i].CurSubBase.Color))
                    {
                        isConform = false;
                    }
                }

                if (!isConform)
                {
                    break;
                }
            }

            return isConform;
        }

        private PuzzlePart CreatePuzzlePart(NumberBase numberBase, List<SubQuad> subQuads)
        {
            if (!IsConformRule(numberBase, subQuads))
            {
                return null;
            }

            var puzzleObj = new GameObject();
            puzzleObj.transform.SetParent(_puzzleParentTransform);
            // A piece of 3 starting at IndexX 2 and IndexY 4 with type Lr is named "3(2,4)Lr".
            puzzleObj.name = numberBase.MathNumber + "(" + subQuads[0].CurSubBase.IndexX + "," +
                             subQuads[0].CurSubBase.IndexY + ")" + numberBase.ClassifyType;
            var curPuzzlePart = puzzleObj.AddComponent<PuzzlePart>();
            curPuzzlePart.MathNum = numberBase.MathNumber;
            curPuzzlePart.partClassifyType = numberBase.ClassifyType;
            curPuzzlePart.transform.Reset();

            int centerIndex;
            // Only the first MathNumber cells make the piece, so their count picks the centre.
            if (numberBase.MathNumber%2==1)
            {
                // An odd count centres on the middle cell: MathNumber 3 gives index 1.
                centerIndex = numberBase.MathNumber / 2;
                curPuzzlePart.transform.position = subQuads[centerIndex].CurSubBase.Go.transform.position;
            }
            else
            {
                // An even count centres on the midpoint of the two middle cells: MathNumber 4
                // averages indices 1 and 2.
                var index1 = (numberBase.MathNumber - 1) / 2;
                var index2 = numberBase.MathNumber / 2;
                curPuzzlePart.transform.position = (subQuads[index1].CurSubBase.Go.transform.position +
                                                    subQuads[index2].CurSubBase.Go.transform.position) / 2;   
            }

            for (int i = 0; i < numberBase.MathNumber; i++)
            {
                subQuads[i].CurSubBase.Go.transform.SetParent(puzzleObj.transform);
                // Marking the cells allotted makes later Create calls that reach these cells fail
                // the check.
                subQuads[i].CurSubBase.IsAllot = true;
                curPuzzlePart.SubQuads.Add(subQuads[i]);
            }

            // The new piece starts hidden until ShowPuzzle is called.
            curPuzzlePart.InitShow();
            return curPuzzlePart;
        }
    }
}
