namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Steps of a script execution order, where lower numbers run earlier; the space between -80
    /// and -50 leaves room to add steps.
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
