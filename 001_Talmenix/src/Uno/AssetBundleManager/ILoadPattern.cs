namespace Talmenix.Uno.AssetBundleManager
{
    /// <summary>
    /// Where resources and scenes come from: asset bundles, the built-in Resources and build
    /// scenes (Original), or bundles first and built-in second (All).
    /// </summary>
    public enum emLoadPattern
    {
        AssetBundle,
        Original,
        All
    }

    public interface ILoadPattern
    {
        emLoadPattern ResourcesLoadPattern { get; }
        emLoadPattern SceneLoadPattern { get; }
    }
}
