/*
 * Asset that lists scenes, each with a flag for whether it is packed into the app. ConfigManager
 * loads it from a fixed Resources path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    [CreateAssetMenu(fileName = "打包到项目中的场景配置",
        menuName = "Chinese/Config/打包到项目中的场景配置",
        order = 0)]
    public class BuildInSceneConfig : ScriptableObject
    {
        public List<BuildInScene> BuildInScene;
    }

    [Serializable]
    public class BuildInScene
    {
        public SceneName SceneName;
        public bool IsInApp;
    }
}
