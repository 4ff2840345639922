namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Member names most likely have to match the scene names in the build settings if they are
    /// loaded with ToString, so renaming one also means renaming the scene.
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
        /// <summary>
        /// Has no summary, unlike the other members; its name shows only that it is a custom
        /// counterpart of InitScene.
        /// </summary>
        CustomInitScene,
        StartScene,
        Menu,
        PuzzleEditor,
        PuzzleEntrance,
    }
}
