/*
 * ScriptableObject asset listing the level configs that ConfigManager.GetPuzzleLevelDatas returns.
 * Each entry is identified by Level and SubLevel, the pair that PuzzleModel and the same-color
 * data match against.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MathStartNum
{
    public class PuzzleModelConfig : ScriptableObject
    {
        public List<PuzzleLevelConfigData> PuzzleLevelDatas;
    }

    [System.Serializable]
    public class PuzzleLevelConfigData
    {
        public int Level;
        public int SubLevel;
        /// <summary>
        /// LevelName is the value that PuzzleLevelSameColorData.InitByLevel matches when it moves
        /// color groups.
        /// </summary>
        public string LevelName;
        public bool IsLimitSameColor;
        public List<PuzzleNumber> PuzzleNumbers;
        public List<NumPuzzleShowTypeProportion> NumShowProportions;
        public int AllStarNum;
        public int AllWriteNum;
        public int UnLockFlower;
        public int RewardFlower;
        public string SpecialRules;
        public List<int> LaunchNums;
        public string TheThemeName;
    }

    [System.Serializable]
    public class NumPuzzleShowTypeProportion
    {
        public int Num;
        public List<PuzzleShowTypeProportion> ShowProportions;

        /// <summary>
        /// New instances start with an empty proportion list that is not null.
        /// </summary>
        public NumPuzzleShowTypeProportion()
        {
            ShowProportions = new List<PuzzleShowTypeProportion>();
        }
    }

    [System.Serializable]
    public class PuzzleShowTypeProportion
    {
        public PuzzleShowType ShowType;
        public int Proportion;
    }
}
