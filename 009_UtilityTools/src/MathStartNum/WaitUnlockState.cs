/*
 * Six wait-unlock states with implicit values 0 through 5.
 */
namespace MathStartNum {
    public enum WaitUnlockState {
        等待,
        不可等待,
        打开礼物盒,
        组合,
        组合完成,
        解锁完成,
    }
}
