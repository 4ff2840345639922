/*
 * Saves game data through DataSaveManager.Save when the app quits, when it is paused, on a
 * low-memory warning, when Escape is pressed, and when a scene unloads. Start hooks up the scene
 * and memory handlers. DataSaveManager's static constructor creates this singleton and marks it to
 * survive scene loads, so these saves work once any data is accessed.
 */
using Talmenix.Uno;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UtilityTools.Project.Base
{
    public class AutoSaveData : MonoSingleton<AutoSaveData>
    {
        private void Start()
        {
            SceneManager.sceneUnloaded += SceneUnloaded;
            Application.lowMemory += OnLowMemory;
        }

        private void SceneUnloaded(Scene scene)
        {
            // No save happens when the unloaded scene's name contains the Loading or InitScene
            // name, so passing through those scenes does not write the file.
            if (!scene.name.Contains(SceneName.Loading.ToString()))
            {
                if (!scene.name.Contains(SceneName.InitScene.ToString()))
                {
                    DataSaveManager.Save();
                }
            }
        }

        private void OnApplicationQuit()
        {
            DataSaveManager.Save();
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                DataSaveManager.Save();
            }
        }

        private void OnLowMemory()
        {
            DataSaveManager.Save();
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                DataSaveManager.Save();
            }
        }
    }
}
