using UnityEngine;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// One way of loading assets by path. suffixes are the file extensions the path may carry
    /// (".prefab", ".asset"...). A missing asset gives null.
    /// </summary>
    public interface IResources
    {
        T Load<T>(string path, params string[] suffixes) where T : Object;

        Texture LoadTexture(string path) => Load<Texture>(path, RM.JpgEx, RM.PngEx);

        AudioClip LoadAudioClip(string path) => Load<AudioClip>(path, RM.Mp3Ex, RM.OggEx);

        /// <summary>
        /// A new instance of the prefab under parent.
        /// </summary>
        GameObject LoadGameObject(string path, Transform parent)
        {
            var prefab = Load<GameObject>(path, RM.PrefabEx);
            return prefab == null ? null : Object.Instantiate(prefab, parent);
        }
    }
}
