/*
 * Movie identifiers; 无 (0) is the enum's default value.
 */
namespace UtilityTools.Project.Base
{
    public enum MovieName
    {
        无,
        奇妙汉字第二季,
        奇妙救援队,
        唱古诗,
    }
}
