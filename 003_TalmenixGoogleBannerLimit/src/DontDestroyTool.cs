/*
 * Keeps one persistent instance alive across scene loads, destroying any later copy, and frees
 * unused assets whenever the platform reports low memory.
 */
using UnityEngine;

namespace Talmenix.GoogleBannerLimit{
    public class DontDestroyTool: MonoBehaviour
    {
        public static DontDestroyTool Instance;
        public bool DontDestroyOnLoad=true;

        void Awake()
        {
            // A second copy destroys its whole GameObject before registering anything.
            if(Instance != null)
            {
                Destroy(gameObject);
                return;
            }
            Instance=this;
            
            if(DontDestroyOnLoad)   Object.DontDestroyOnLoad(this);
            Application.lowMemory +=OnLowMemory; 
        }

        void OnLowMemory() {
            Resources.UnloadUnusedAssets();
        }
    }
}
