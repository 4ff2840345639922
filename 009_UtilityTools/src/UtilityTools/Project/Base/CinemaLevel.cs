/*
 * Two cinema interface levels, valued 0 and 1 in declared order.
 */
namespace UtilityTools.Project.Base
{
    public enum CinemaLevel
    {
        电影院一级界面,
        电影院二级界面,
    }
}
