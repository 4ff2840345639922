namespace UtilityTools
{
    /// <summary>
    /// Writes an object to a file and reads it back.
    /// </summary>
    public interface IDataDispose
    {
        void Write<T>(string path, T t);
        T Read<T>(string path);
    }
}
