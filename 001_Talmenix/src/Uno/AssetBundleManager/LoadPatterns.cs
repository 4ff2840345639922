/*
 * Three ILoadPattern implementations that tell ResourcesManager and SceneResourcesManager where to
 * load from. DefaultLoadPattern and AssetBundleLoadPattern answer AssetBundle for both resources
 * and scenes, and OriginalResourcesLoadPattern answers Original for both. None of them returns
 * All, which the managers treat as trying bundles first and then Unity's built-in loading.
 */
using UObject = UnityEngine.Object;

namespace Talmenix.Uno.AssetBundleManager
{
    public class DefaultLoadPattern : ILoadPattern
    {
        public emLoadPattern ResourcesLoadPattern
        {
            get
            {
                return emLoadPattern.AssetBundle;
            }
        }
 
        public emLoadPattern SceneLoadPattern
        {
            get
            {
                // Tied to ResourcesLoadPattern, so a change to that getter changes scene loading
                // as well.
                return ResourcesLoadPattern;
            }
        }
    }
 
    public class AssetBundleLoadPattern : ILoadPattern
    {
        public emLoadPattern ResourcesLoadPattern
        {
            get
            {
                return emLoadPattern.AssetBundle;
            }
        }
    
        public emLoadPattern SceneLoadPattern
        {
            get
            {
                return emLoadPattern.AssetBundle;
            }
        }
    }
 
    public class OriginalResourcesLoadPattern : ILoadPattern
    {
        public emLoadPattern ResourcesLoadPattern
        {
            get
            {
                return emLoadPattern.Original;
            }
        }
        
        public emLoadPattern SceneLoadPattern
        {
            get
            {
                return emLoadPattern.Original;
            }
        }
    }
}
