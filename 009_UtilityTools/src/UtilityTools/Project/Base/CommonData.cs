/*
 * Static hook: DataSaveManager's static constructor calls PreLoad once, right after it opens the
 * default save file.
 */
namespace UtilityTools.Project.Base
{
    public static class CommonData
    {
        static CommonData()
        {
        }

        /// <summary>
        /// 预加载 只要是进行初始化的数据都可以放在这里
        /// </summary>
        public static void PreLoad()
        {
        }
    }
}
