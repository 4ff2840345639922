namespace Talmenix.Uno
{
    /// <summary>
    /// Contract only; what the bool from Set reports is up to each pool.
    /// </summary>
    public interface IObjectPool<T>
    {
        bool Set(T poolable);
        T Get();
        void Purge();
    }
}
