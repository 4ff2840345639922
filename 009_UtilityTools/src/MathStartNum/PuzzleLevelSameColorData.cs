/*
 * ScriptableObject holding one same-color entry per level, which InitByLevel keeps in step with
 * the level config. It appends entries for config levels beyond the current count, then walks the
 * config by index. Where a name differs, it swaps color groups with any entry that already carries
 * the config name, then copies the name, Level and SubLevel across.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MathStartNum
{
    public class PuzzleLevelSameColorData : ScriptableObject
    {
        public List<PuzzleSameColor> PuzzleLevelDatas;

        public void InitByLevel()
        {
            var puzzleLevelDatas = ConfigManager.GetPuzzleLevelDatas();
            // Starting at the current count keeps existing entries: with 3 entries and 5 config
            // levels, indices 3 and 4 are added with no name and no color groups.
            for (int i = PuzzleLevelDatas.Count; i < puzzleLevelDatas.Count; i++)
            {
                PuzzleSameColor puzzleSameColor = new PuzzleSameColor()
                {
                    Level = puzzleLevelDatas[i].Level,
                    SubLevel = puzzleLevelDatas[i].SubLevel
                };
                
                PuzzleLevelDatas.Add(puzzleSameColor);
            }

            for (int i = 0; i < puzzleLevelDatas.Count; i++)
            {
                if (PuzzleLevelDatas[i].LevelName != puzzleLevelDatas[i].LevelName)
                {
                    for (int j = 0; j < PuzzleLevelDatas.Count; j++)
                    {
                        if (PuzzleLevelDatas[j].LevelName == puzzleLevelDatas[i].LevelName)
                        {
                            // Both sides get copied lists, so color groups follow the level name
                            // when the config order changes.
                            var colors = new List<SameColor>(PuzzleLevelDatas[i].SameColors ?? new List<SameColor>());
                            PuzzleLevelDatas[i].SameColors = new List<SameColor>(PuzzleLevelDatas[j].SameColors ?? new List<SameColor>());
                            PuzzleLevelDatas[j].SameColors = colors;
                        }
                    }
                    
                    PuzzleLevelDatas[i].LevelName =  puzzleLevelDatas[i].LevelName;
                }

                if (!PuzzleLevelDatas[i].Level.Equals(puzzleLevelDatas[i].Level))
                {
                    PuzzleLevelDatas[i].Level = puzzleLevelDatas[i].Level;
                }
                
                if (!PuzzleLevelDatas[i].SubLevel.Equals(puzzleLevelDatas[i].SubLevel))
                {
                    PuzzleLevelDatas[i].SubLevel = puzzleLevelDatas[i].SubLevel;
                }
            }
        }
    }
}
