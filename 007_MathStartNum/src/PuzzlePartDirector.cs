/*
 * Carves a grid of sub-quads into puzzle parts by delegating creation to a PuzzlePartCreator, and
 * refuses a new part once enough parts already match its number and classification. SetParent and
 * SetSubObjects hand the parent transform and the grid to the creator, so they must come before
 * SetPuzzlePart; ResetAllPuzzlePart also walks the stored grid. The list of created parts is
 * handed out as the live list, so a later reset empties it for every holder.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UtilityTools;

namespace MathStartNum
{
    public class PuzzlePartDirector : IPuzzlePartDirectorBase, IPuzzlePartDirector
    {
        private List<PuzzlePart> _puzzleParts; //存储拼图的list
        private PuzzlePartCreator _puzzlePartCreator;
        /// <summary>
        /// The same object as _puzzlePartCreator, reached through the base interface so parent and
        /// grid settings can be forwarded to it.
        /// </summary>
        private IPuzzlePartDirectorBase _creatorBase;
        private List<LrSubQuad> _subObjects;
        private Transform _parent;


        public PuzzlePartDirector()
        {
            _puzzlePartCreator = new PuzzlePartCreator();
            _creatorBase = _puzzlePartCreator;
            _puzzleParts = new List<PuzzlePart>();
        }

        public void SetParent(Transform transform)
        {
            _parent = transform;
            _creatorBase.SetParent(_parent);
        }

        public void SetSubObjects(List<LrSubQuad> subObjects)
        {
            _subObjects = subObjects;
            _creatorBase.SetSubObjects(_subObjects);
        }

        /// <summary>
        /// Returns early when the cap for this number and classification is reached. For example,
        /// with MaxAmount 3 and three matching parts already made, the call creates nothing. Create
        /// may also return null, and then no part is added.
        /// </summary>
        public void SetPuzzlePart(NumberBase numberBase, int indexX, int indexY)
        {
            if (IsPuzzlePartEnough(numberBase)) //当拼图数量已满时  
            {
                return;
            }

            PuzzlePart puzzlePart = _puzzlePartCreator.Create(numberBase, indexX, indexY);
            if (puzzlePart != null)
            {
                _puzzleParts.Add(puzzlePart);
            }
        }
        /// <summary>
        /// Each non-null cell is marked unallotted and moved back under _parent before the part
        /// objects are destroyed, so a quad sitting under a part is not destroyed along with it.
        /// The cells are then free for the next round of SetPuzzlePart calls.
        /// </summary>
        public void ResetAllPuzzlePart()
        {
            for (int i = 0; i < _subObjects.Count; i++)
            {
                for (int j = 0; j < _subObjects[i].SubQuads.Count; j++)
                {
                    // Transparent pixels are stored as null entries, so those cells are skipped.
                    if (_subObjects[i].SubQuads[j])
                    {
                        _subObjects[i].SubQuads[j].CurSubBase.IsAllot = false;
                        _subObjects[i].SubQuads[j].CurSubBase.Go.transform.SetParent(_parent);
                    }
                }
            }

            for (int i = 0; i < _puzzleParts.Count; i++)
            {
                _puzzleParts[i].InitShow();
                UnityEngine.Object.Destroy(_puzzleParts[i].gameObject);
            }
            for (int i = 0; i < _puzzleParts.Count; i++)
            {
               _puzzleParts.Clear();
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy; PuzzlePictureManager keeps this same
        /// reference.
        /// </summary>
        public List<PuzzlePart> GetAllPuzzleParts()
        {
            return _puzzleParts;
        }

        /// <summary>
        /// Counts only the parts whose number and classification type both match; the part is
        /// enough once the count reaches MaxAmount.
        /// </summary>
        private bool IsPuzzlePartEnough(NumberBase numberBase)
        {
            int count = 0;
            for (int i = 0; i < _puzzleParts.Count; i++)
            {
                if (_puzzleParts[i].MathNum == numberBase.MathNumber &&
                    numberBase.ClassifyType==_puzzleParts[i].partClassifyType)
                {
                    count++;
                }
            }

            if (count >= numberBase.MaxAmount) //count大于相同类型的数量时
            {
                return true;
            }

            return false;
        }
    }

}
