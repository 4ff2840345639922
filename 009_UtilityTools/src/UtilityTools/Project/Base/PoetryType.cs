/*
 * Two poem forms, 七言 (0) and 五言 (1); 七言 is the default.
 */
namespace UtilityTools.Project.Base
{
    public enum PoetryType
    {
        七言,
        五言,
    }
}
