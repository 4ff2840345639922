// The scenes' part: engine scenes are not written, so the start places in each loaded scene the components that the
// scene would hold (the loading scenes' loading screen).
using UnityEngine;
using UnityEngine.SceneManagement;
using UtilityTools.Project.Base;

public static class Scenes
{
    public static void Place(Scene scene)
    {
        switch (scene.name)
        {
            case nameof(SceneName.Loading):
            case nameof(SceneName.Menu):
            case nameof(SceneName.PuzzleEntrance):
                new GameObject("QiMiaoLoading").AddComponent<QiMiaoLoading>();
                break;
        }
    }
}
