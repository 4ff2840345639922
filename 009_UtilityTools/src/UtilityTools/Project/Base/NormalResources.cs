using System.IO;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Loads from Resources; the path may start with "Assets/Resources/" and end with its extension.
    /// </summary>
    public class NormalResources : IResources
    {
        public T Load<T>(string path, params string[] suffixes) where T : Object
        {
            if (path.StartsWith(RM.ResourcesHeadPath))
            {
                path = path.Substring(RM.ResourcesHeadPath.Length);
            }

            var extension = Path.GetExtension(path);
            if (extension.Length > 0)
            {
                path = path.Substring(0, path.Length - extension.Length);
            }

            return UnityEngine.Resources.Load<T>(path);
        }
    }
}
