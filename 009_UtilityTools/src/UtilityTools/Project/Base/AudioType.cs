/*
 * Audio categories, with Null (0) as the enum's default value.
 */
namespace UtilityTools.Project.Base
{
    public enum AudioType
    {
        Null,
        背景音乐,
        人声,
        音效
    }
}
