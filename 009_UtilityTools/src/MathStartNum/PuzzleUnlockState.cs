/*
 * Four puzzle unlock states numbered 0 to 3; the aliases reuse those values.
 */
namespace MathStartNum {
    public enum PuzzleUnlockState {
        未解锁,
        未开始,
        进行中,
        完成,
        Lock = 未解锁,
        NotPlaying = 未开始,
        Playing = 进行中,
        正在玩 = 进行中,
        Finished = 完成,
    }
}
