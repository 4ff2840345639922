namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Check with IsExistAncientPoetryResources before reading; the return value is a struct, so it
    /// is never null.
    /// </summary>
    public interface IPoetryConfigModel
    {
        /// <summary>
        /// 是否存在古诗资源
        /// </summary>
        /// <param name="ancientPoetryName"></param>
        /// <returns></returns>
        bool IsExistAncientPoetryResources(string ancientPoetryName);
        /// <summary>
        /// 获取古诗数据
        /// </summary>
        /// <param name="ancientPoetryName"></param>
        /// <returns></returns>
        AncientPoetryData GetAncientPoetryData(string ancientPoetryName);
    }
}
