namespace UtilityTools
{
    /// <summary>
    /// Direction of a swipe gesture.
    /// </summary>
    public enum EightDirectionType
    {
        UP,
        DOWN,
        LEFT,
        RIGHT,
        UP_LEFT,
        UP_RIGHT,
        DOWN_LEFT,
        DOWN_RIGHT,
    }
}
