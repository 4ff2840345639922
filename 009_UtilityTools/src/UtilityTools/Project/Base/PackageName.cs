/*
 * Keys naming the packages that the download interfaces take.
 */
namespace UtilityTools.Project.Base
{
    public enum PackageName
    {
        种植,
        找动物,
        连接线路,
        字的基础,
        建设的基础,
        古诗,
        学校,
        小狗家,
        电力中心,
        电影院,
        电视台,
        超市,
        交通枢纽,
        主题公园,
        科技馆,
        救援中心,
        体育场,
        每日新闻,
        解锁物件,
        /// <summary>
        /// NULL is 19, not 0, so default(PackageName) is 种植.
        /// </summary>
        NULL
    }
}
