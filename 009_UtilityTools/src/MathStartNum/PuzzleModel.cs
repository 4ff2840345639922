/*
 * Holds the saved player data: a coin count, main-number unlock progress and per-sub-level puzzle
 * progress, each written to PlayerPrefs under a key from DataDesc. Each Load override acts only
 * when the base passes this same instance. PuzzleModel pads its saved list to the length of the
 * level config by index. Its lookups by level and sub-level return the first match or null, so
 * callers must handle a missing entry.
 */
using System.Collections.Generic;
using UtilityTools;
using UtilityTools.Project.Base;

namespace MathStartNum
{
    public class CoinModel : CommonIntModel
    {
        private static CoinModel _ins;
        /// <summary>
        /// Created on first access, and the constructor sets the save key before any Load or Save.
        /// </summary>
        public static CoinModel Ins {
            get
            {
                if (_ins == null)
                {
                    _ins = new CoinModel();
                }

                return _ins;
            }
        }
        public CoinModel()
        {
            SavedKey = DataDesc.CoinData;
        }
        protected override void Load(IModleBase modelBase)
        {
            if (modelBase == this)
            {
                SavedKey = DataDesc.CoinData;
                Num = DataSaveManager.PlayerPrefs.GetInt(SavedKey);
            }
        }
        public override void Save()
        {
            DataSaveManager.PlayerPrefs.SetValue(SavedKey,Num);
        }
    }
    
    [System.Serializable]
    public class MainNumModel : ModleBase<MainNumModel>
    {
        public bool IsFirstPlay;
        /// <summary>
        /// 解锁到第几个
        /// </summary>
        public int UnlockedNumIndex;
        public int CurNumIndex;
        public List<WaitUnlockState> WaitUnlockStates;

        public override void Save()
        {
            // The whole object is stored under one key, and Load copies the fields back instead of
            // replacing the instance.
            DataSaveManager.PlayerPrefs.SetValue(DataDesc.MainNumData, this);
        }

        protected override void Load(IModleBase modelBase)
        {
            if (modelBase == this)
            {
                var data = DataSaveManager.PlayerPrefs.GetObject<MainNumModel>(DataDesc.MainNumData);
                if (data != null)
                {
                    UnlockedNumIndex = data.UnlockedNumIndex;
                    CurNumIndex = data.CurNumIndex;
                    WaitUnlockStates = data.WaitUnlockStates;
                    IsFirstPlay = data.IsFirstPlay;
                }
                else
                {
                    // When nothing is saved, only IsFirstPlay is set; in either case
                    // WaitUnlockStates is never left null after Load.
                    IsFirstPlay = true;
                }

                if (WaitUnlockStates == null)
                {
                    WaitUnlockStates = new List<WaitUnlockState>();
                }
            }
        }

        public bool CurNumIsLocked()
        {
            // With UnlockedNumIndex 2, index 3 counts as locked and index 2 does not.
            return CurNumIndex > UnlockedNumIndex;
        }
    }

    
    
    
    
    [System.Serializable]
    public class PuzzleModel : ModleBase<PuzzleModel>
    {
        /// <summary>
        /// 上次进的数字
        /// </summary>
        public PuzzleSubLevel LastPuzzleSubLevel;
        
        /// <summary>
        /// 拼图等级
        /// </summary>
        public List<PuzzleSubLevel> PuzzleLevels;
        public override void Save()
        {
            DataSaveManager.PlayerPrefs.SetValue(DataDesc.PuzzleData, this);
        }

        protected override void Load(IModleBase modelBase)
        {
            if (modelBase == this)
            {
                var data = DataSaveManager.PlayerPrefs.GetObject<PuzzleModel>(DataDesc.PuzzleData);
                // When nothing is saved, this instance starts from an empty level list that the
                // padding below fills.
                if (data == null)
                {
                    data = this;
                    data.PuzzleLevels = new List<PuzzleSubLevel>();
                }
                else
                {
                    PuzzleLevels = data.PuzzleLevels;
                    LastPuzzleSubLevel = data.LastPuzzleSubLevel;
                }

                var levelDatas = ConfigManager.GetPuzzleLevelDatas();
                // Existing entries are kept by position, not matched by ids: 4 saved and 6 config
                // levels add entries for config indices 4 and 5, locked and with no stars.
                if (PuzzleLevels.Count < levelDatas.Count)
                {
                    for (int i = PuzzleLevels.Count; i < levelDatas.Count; i++)
                    {
                        PuzzleLevels.Add(new PuzzleSubLevel(levelDatas[i].Level, levelDatas[i].SubLevel));
                    }
                }
                
                // On the first run the last level points at the first entry, which is marked not
                // started; this needs at least one configured level.
                if (LastPuzzleSubLevel == null)
                {
                    LastPuzzleSubLevel = PuzzleLevels[0];
                    PuzzleLevels[0].State = PuzzleUnlockState.未开始;
                }
            }
        }

        public List<PuzzlePartSaveDate> GetPuzzlePartSaveDates(int level,int subLevel)
        {
            return GetSubLevelData(level, subLevel)?.PuzzlePartSaveDates;
        }

        public void ResetSavedDates(int level, int subLevel)
        {
            var subLevelData = GetSubLevelData(level, subLevel);
            // Does nothing when no sub-level matches.
            subLevelData?.PuzzlePartSaveDates.Clear();
        }

        public PuzzleSubLevel GetSubLevelData(int level, int subLevel)
        {
            for (int i = 0; i < PuzzleLevels.Count; i++)
            {
                if (PuzzleLevels[i].Level == level && PuzzleLevels[i].SubLevel == subLevel)
                {
                    return PuzzleLevels[i];
                }
            }

            return null;
        }

        public void SetLastLevel(int level, int subLevel)
        {
            // Set to null when no sub-level matches.
            LastPuzzleSubLevel = GetSubLevelData(level, subLevel);
        }
 
        public PuzzleSubLevel SetSubLevelState(int level, int subLevel, PuzzleUnlockState puzzleUnlockState)
        {
            var subLevelData = GetSubLevelData(level, subLevel);
            subLevelData?.SetState(puzzleUnlockState);
            return subLevelData;
        }

        /// <summary>
        /// Counts exact matches only: with stars 1, 3 and 3, a call with 3 returns 2.
        /// </summary>
        public int HadStarLevels(int starNum)
        {
            int value = 0;
            for (int i = 0; i < PuzzleLevels.Count; i++)
            {
                if (PuzzleLevels[i].StarNum == starNum)
                {
                    value++;
                }
            }

            return value;
        }
    }
    
    
    
    [System.Serializable]
    public class PuzzleSubLevel
    {
        public PuzzleUnlockState State;
        public int StarNum;
        public int Level;
        public int SubLevel;
        public List<PuzzlePartSaveDate> PuzzlePartSaveDates;
		// 是否进入
        public bool isEntered;

        /// <summary>
        /// New sub-levels start locked, with no stars and an empty save list that is not null.
        /// </summary>
        public PuzzleSubLevel(int level, int subLevel)
        {
            Level = level;
            SubLevel = subLevel;
            State = PuzzleUnlockState.未解锁;
            StarNum = 0;
            PuzzlePartSaveDates = new List<PuzzlePartSaveDate>();
        }

        public void SetPuzzlePartSaveDates(List<PuzzlePartSaveDate> saveDates)
        {
            // The items are copied into this object's own list, so the caller's list is not kept.
            PuzzlePartSaveDates.Clear();
            PuzzlePartSaveDates.AddRange(saveDates);
            // Any saved piece counts as in progress; an empty list resets the level to not
            // started, but a finished level stays finished.
            State = PuzzlePartSaveDates.Count > 0 ? PuzzleUnlockState.正在玩 : State == PuzzleUnlockState.完成 ? State : PuzzleUnlockState.未开始;
        }

        public void SetState(PuzzleUnlockState puzzleUnlockState)
        {
            State = puzzleUnlockState;
        }
        
        public void SetEntered()
        {
            // The entered event is sent only once; the flag is a public field of this serializable
            // class.
            if (!isEntered)
            {
                isEntered = true;
                EventCollect.Event("FENVAFEN006", Level + "-" + SubLevel);
            }

        }

        /// <summary>
        /// 每个关卡增加1颗星星
        /// </summary>
        public void AddStar()
        {
            // The check comes before the increment, so this event fires only for the first star.
            // The success event fires on every call, even when StarNum is already at the cap of 3.
            if (StarNum == 0)
            {
                EventCollect.Event("FENVAFEN007", Level + "-" + SubLevel);
            }
            EventCollect.Event("FENVAFEN009", Level + "-" + SubLevel, "成功");
            if (StarNum < 3)
                StarNum++;
        }
    }
}
