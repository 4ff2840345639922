/*
 * Contract exposing Save and Load, with no arguments or results.
 */
namespace UtilityTools.Project.Base
{
    public interface IModleBase 
    {
        void Save();
        void Load();
    }
}
