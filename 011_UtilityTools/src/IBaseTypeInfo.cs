namespace UtilityTools
{
    /// <summary>
    /// A value holder that answers by desc or by object name.
    /// </summary>
    public interface IBaseTypeInfo
    {
        object GetInfoByDesc(string desc);
        object GetNoDesInfoByObjName(string objName);
    }
}
