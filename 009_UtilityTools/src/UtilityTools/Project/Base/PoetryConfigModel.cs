using System.Collections.Generic;

namespace UtilityTools.Project.Base
{
    public class PoetryConfigModel : IPoetryConfigModel
    {
        private List<AncientPoetryData> _poetryDatas;

        /// <summary>
        /// 古诗数据 data  全部古诗 
        /// </summary>
        public List<AncientPoetryData> PoetryDatas
        {
            // Config is loaded once and cached; later changes to the config are not seen.
            get
            {
                if (_poetryDatas == null)
                {
                    _poetryDatas = ConfigManager.GetAncientPoetryDatas();
                }

                return _poetryDatas;
            }
        }
        /// <summary>
        /// 存在资源的古诗 存在资源才显示 判断的依据是 音频和图画
        /// </summary>
        public List<AncientPoetryData> ExistPoetryDatas
        {
            // Built again on every access and checks resources for each poem, so callers should
            // keep the result rather than read it repeatedly.
            get
            {
                var existDatas = new List<AncientPoetryData>();
                for (int i = 0; i < PoetryDatas.Count; i++)
                {
                    if (IsExistAncientPoetryResources(PoetryDatas[i].Title))
                    {
                        existDatas.Add(PoetryDatas[i]);
                    }
                }

                return existDatas;
            }
        }
        
        public bool IsExistAncientPoetryResources(string ancientPoetryName)
        {
            return CinemaModel.IsExistAncientPoetryResources(ancientPoetryName);
        }

        public AncientPoetryData GetAncientPoetryData(string ancientPoetryName)
        {
            // Matched on title; an empty entry (null Title) when no poem has that title, and the
            // first match when titles repeat.
            return PoetryDatas.Find(n => n.Title == ancientPoetryName);
        }
    }
}
