/*
 * Two modes, MixAssetBundle (0, the default) and Resources (1).
 */
namespace UtilityTools.Project.Base
{
    public enum RMType
    {
        MixAssetBundle,
        Resources,
    }
}
