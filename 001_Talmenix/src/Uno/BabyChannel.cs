namespace Talmenix.Uno.Internal
{
    /// <summary>
    /// The store channel a build is made for.
    /// </summary>
    public enum BabyChannel
    {
        Unknown,
        ZHIHU,
    }
}
