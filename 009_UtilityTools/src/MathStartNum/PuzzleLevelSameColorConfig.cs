/*
 * Serializable per-level entries: level and sub-level ids, a name, and a list of color groups,
 * each a list of colors.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MathStartNum
{
    [System.Serializable]
    public class PuzzleSameColor
    {
        public int Level;
        public int SubLevel;
        public string LevelName;
        public List<SameColor> SameColors;
    }
    
    [System.Serializable]
    public class SameColor
    {
        public List<Color> Colors;
    }
}
