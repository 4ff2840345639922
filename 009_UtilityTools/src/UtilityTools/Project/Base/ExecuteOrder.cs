namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Values look meant for Unity script execution order, where lower numbers run earlier; gaps
    /// such as -80 to -50 leave room to add steps.
    /// </summary>
    public enum ExecuteOrder
    {
        最先执行 = -100,
        第二执行 = -90,
        第三执行 = -80,
        第四执行 = -50,
        第五执行 = -40,
        第六执行 = -30,
        默认 = 0
    }
}
