/*
 * A source of T values, handed out through Create.
 */
namespace UtilityTools
{
    public interface IObjectFactory<T>
    {
        T Create();
    }
}
