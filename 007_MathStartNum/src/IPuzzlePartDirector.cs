/*
 * Declares contracts for placing puzzle parts at grid indices by number, resetting and listing
 * them, building SubQuad lists from LrSubQuad objects, and assigning a parent transform.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MathStartNum
{
    public interface IPuzzlePartDirector
    {
        void SetPuzzlePart(NumberBase numberBase, int indexX, int indexY);
        void ResetAllPuzzlePart();
        List<PuzzlePart> GetAllPuzzleParts();
    }
    
    public interface IPuzzlePartSubQuadsRegular
    {
        List<SubQuad> GetSubQuads(NumberBase numberBase, List<LrSubQuad> subObjects, int indexX, int indexY);
    }

    public interface IPuzzlePartDirectorBase
    {
        void SetParent(Transform transform);
        void SetSubObjects(List<LrSubQuad> subObjects);
    }
}
