/*
 * Reads the level config asset and the same-color config asset by path under the base
 * ConfigManager head path. Every call goes through Load. The lookups by level and sub-level return
 * the first entry that matches both ids, or null when none does.
 */
using System.Collections.Generic;

namespace MathStartNum
{
    public static class ConfigManager
    {
        public static List<PuzzleLevelConfigData> GetPuzzleLevelDatas()
        {
            PuzzleModelConfig puzzleModelConfig = UtilityTools.Project.Base.ConfigManager.Load<PuzzleModelConfig>(
                UtilityTools.Project.Base.ConfigManager.HeadPath + "关卡.asset");
            return puzzleModelConfig.PuzzleLevelDatas;
        }

        public static PuzzleLevelConfigData GetPuzzleLevelConfigData(int level, int subLevel)
        {
            return GetPuzzleLevelDatas().Find(x => x.Level == level && x.SubLevel == subLevel);
        }
        
        public static List<PuzzleSameColor> GetPuzzleLevelSameColors()
        {
            return GetPuzzleLevelSameColorData().PuzzleLevelDatas;
        }
        
        /// <summary>
        /// GetPuzzleLevelSameColors reads through this method, so both share the one asset path.
        /// </summary>
        public static PuzzleLevelSameColorData GetPuzzleLevelSameColorData()
        {
            return UtilityTools.Project.Base.ConfigManager.Load<PuzzleLevelSameColorData>(
                UtilityTools.Project.Base.ConfigManager.HeadPath + "关卡同色.asset");
        }

        public static PuzzleSameColor GetCurLevelSameColors(int level, int subLevel)
        {
            return GetPuzzleLevelSameColors().Find(x => x.Level == level && x.SubLevel == subLevel);
        }
    }
}
