/*
 * Three playback states valued 0 to 2 in declared order.
 */
namespace UtilityTools.Project.Base
{
    public enum PlayState
    {
        加载,
        播放,
        暂停
    }
}
