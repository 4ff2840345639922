namespace Talmenix.Uno
{
    /// <summary>
    /// The values follow the declaration order, with 无 = 0 as the default, so reordering changes
    /// every stored number.
    /// </summary>
    public enum ChineseHoliday
    {
        无,
        寒假_春节,
        端午节,
        中秋节,
        元旦,
        清明节,
        劳动节,
        儿童节,
        暑假,
        国庆节,
        周末,
    }
}
