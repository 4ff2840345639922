/*
 * Tracks which tutorial steps are done as a list of 0/1 flags indexed by GuideType, stored under
 * DataDesc.GuideData in DataSaveManager's store. The flags are read at startup and again whenever
 * the store's data is replaced. The list is padded with zeros to one entry per GuideType name.
 */
using System.Collections.Generic;
using Talmenix.Uno;

namespace UtilityTools.Project.Base
{
    public static class GuideModel
    {
        private static GuideData _guideData;


        static GuideModel()
        {
            UpdateData();
            DataSaveManager.UpdateDataEvent.AddListener(UpdateData);
        }

        private static void UpdateData()
        {
            _guideData = DataSaveManager.PlayerPrefs.GetObject<GuideData>(DataDesc.GuideData);
            if (_guideData == null)
                _guideData = new GuideData();
            // Counts the enum's names through one of its values' type, so each new GuideType
            // member adds one slot.
            var length = System.Enum.GetNames(GuideType.数字1.GetType()).Length;
            while (_guideData.Datas.Count < length)
                _guideData.Datas.Add(0);
        }

        /// <summary>
        /// Assumes GuideType values run from 0 to count minus 1, so the cast indexes the padded
        /// list.
        /// </summary>
        public static bool IsCompleteGuide(GuideType guideType) => _guideData.Datas[(int)guideType] == 1;

        public static void CompleteGuide(GuideType guideType)
        {
            _guideData.Datas[(int)guideType] = 1;
            SaveData();
        }

        private static void SaveData() => DataSaveManager.PlayerPrefs.SetValue(DataDesc.GuideData, _guideData);
    }

    [System.Serializable]
    public class GuideData
    {
        public readonly List<int> Datas;

        public GuideData()
        {
            Datas = new List<int>();
        }
    }
}
