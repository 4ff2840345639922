/*
 * Two-value marker, with Start as 0 and End as 1.
 */
namespace MathStartNum {
    public enum StateType {
        Start,
        End
    }
}
