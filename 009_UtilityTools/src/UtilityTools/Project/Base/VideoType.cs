/*
 * Video layout choice, either WideScreen (0, the default) or FullScreen (1).
 */
namespace UtilityTools.Project.Base
{
    public enum VideoType
    {
        WideScreen,
        FullScreen,
    }
}
