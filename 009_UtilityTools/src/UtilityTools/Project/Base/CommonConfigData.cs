/*
 * Holds one shared PoetryConfigModel, created on first access, which
 * ConfigManager.GetAncientPoetryData reads through.
 */
namespace UtilityTools.Project.Base
{
    public static class CommonConfigData
    {
        public static PoetryConfigModel PoetryConfigModel;

        static CommonConfigData()
        {
            PoetryConfigModel = new PoetryConfigModel();
        }
    }
}
