/*
 * Keeps at most one GameObject carrying this component. Create adds it once and keeps it alive
 * across scene loads; Remove destroys it and clears the static reference.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

namespace UtilityTools
{
    public class RepairShader : MonoBehaviour
    {
        private static RepairShader _instance;
        public static void Create()
        {
            if (_instance == null)
            {
                _instance=new GameObject("修复Shader").AddComponent<RepairShader>();
                DontDestroyOnLoad(_instance.gameObject);
            }
        }
        public static void Remove()
        {
            if (_instance != null) Destroy(_instance.gameObject);
            _instance = null;
        }



        private float currentTime;
    }
}
