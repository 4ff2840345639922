/*
 * Save keys for puzzle, coin and main-number data, each prefixed with the app name and used by the
 * save models.
 */
using UnityEngine;

namespace MathStartNum
{
    public static class DataDesc
    {
        public static readonly string PuzzleData = $"{UtilityTools.GlobalConfigManager.AppName}.PuzzleData";
        public static readonly string CoinData = $"{UtilityTools.GlobalConfigManager.AppName}.CoinData";
        public static readonly string MainNumData = $"{UtilityTools.GlobalConfigManager.AppName}.MainNumData";
    }
}
