namespace MathStartNum {
    /// <summary>
    /// Declared order runs from locked through not started and in progress to complete, so code
    /// that compares states by value depends on this order.
    /// </summary>
    public enum PuzzleUnlockState {
        未解锁,
        未开始,
        进行中,
        完成,
    }
}
