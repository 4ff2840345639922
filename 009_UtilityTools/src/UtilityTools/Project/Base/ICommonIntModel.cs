/*
 * Counter contract; Add and Consume default to one unit, and Add saves by default.
 */
namespace UtilityTools.Project.Base
{
    public interface ICommonIntModel
    {
        bool HasData { get; }
        void Add(int num = 1, bool save = true);
        void Consume(int num = 1);
    }
}
