namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Member names match the scene names in the build settings, as scenes are loaded by
    /// ToString, so renaming one also means renaming the scene.
    /// </summary>
    public enum SceneName
    {
        /// <summary>
        /// 无定义
        /// </summary>
        Null,
        /// <summary>
        /// 加载场景
        /// </summary>
        Loading,
        /// <summary>
        /// 初始化场景
        /// </summary>
        InitScene,
        /// <summary>
        /// 主场景
        /// </summary>
        主场景,
        /// <summary>
        /// 欢迎场景
        /// </summary>
        欢迎场景,
        /// <summary>
        /// 拼图场景
        /// </summary>
        拼图场景,
        /// <summary>
        /// 沙盒模式
        /// </summary>
        沙盒场景,
        CustomInitScene,
        StartScene,
        Menu,
        PuzzleEditor,
        PuzzleEntrance,
    }
}
