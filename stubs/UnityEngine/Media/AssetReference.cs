// Stand-in for UnityEngine.AddressableAssets.AssetReference: only held in serialized fields by the game.
namespace UnityEngine.AddressableAssets
{
    [System.Serializable]
    public class AssetReference { }
}
