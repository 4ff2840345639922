/*
 * Serializable puzzle data. PuzzleNumber holds a number with its part entries, and each part entry
 * has a number, a maximum amount and a classify type. PuzzlePartSaveDate is the per-piece state
 * kept in each sub-level's save list. SerializableClasses itself is empty.
 */
using System.Collections.Generic;
using Talmenix.Uno;

namespace MathStartNum
{
    public class SerializableClasses
    {
    }

    [System.Serializable]
    public class PuzzleNumber
    {
        public int MathNumber; //数字几
        public List<NumberBase> PuzzlePartModels;
    }

    [System.Serializable]
    public class NumberBase
    {
        public int MathNumber;
        public int MaxAmount;
        public PuzzlePartClassifyType ClassifyType;

        public NumberBase(int mathNumber, int maxAmount, PuzzlePartClassifyType classifyType)
        {
            MathNumber = mathNumber;
            MaxAmount = maxAmount;
            ClassifyType = classifyType;
        }
    }

    [System.Serializable]
    public class PuzzlePartSaveDate
    {
        public string Name;
        public bool IsStar;
        public bool IsFinished;
        public PuzzleShowType PuzzleShowType;
    }
}
