/*
 * Show makes the host object on its first call and keeps it across scene loads. From then on,
 * Update counts frames against unscaled time and OnGUI draws the last measured rate.
 */
using UnityEngine;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Debug overlay with the frame rate, measured each second, kept across scene loads.
    /// </summary>
    public class ProfilerManager : MonoBehaviour
    {
        private static ProfilerManager _instance;

        public float Fps { get; private set; }

        private int _frames;
        private float _time;

        public static void Show()
        {
            // Later calls do nothing while the instance lives. Unity's null test is also true for
            // a destroyed instance, so a new one is made then.
            if (_instance == null)
            {
                _instance = new GameObject("[ProfilerManager]").AddComponent<ProfilerManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }
        }

        private void Update()
        {
            _frames++;
            _time += Time.unscaledDeltaTime;
            if (_time >= 1f)
            {
                // For example, 58 frames over 1.02 s gives 56.9. Unscaled time keeps the figure
                // right while timeScale is slowed or zero.
                Fps = _frames / _time;
                _frames = 0;
                _time = 0f;
            }
        }

        private void OnGUI()
        {
            GUI.Label(new Rect(10, 10, 200, 30), "FPS: " + Fps.ToString("F1"));
        }
    }
}
