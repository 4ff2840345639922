/*
 * Declares four timer modes; the enum holds no logic itself.
 */
namespace Talmenix.Uno
{
    public enum SimpleTimerMode
    {
        Timeout,
        Interval,
        FrameLoop,
        FixedFrameLoop,
    }
}
