/*
 * Guide steps valued 0 to 6 in declared order, ending with End.
 */
namespace UtilityTools.Project.Base
{
    public enum GuideType
    {
        数字1,
        数字2,
        拼图,
        进入数字3,
        数字3,
        MathPainting,
        End
    }
}
