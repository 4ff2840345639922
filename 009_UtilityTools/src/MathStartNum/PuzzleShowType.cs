/*
 * Five puzzle display modes; the English aliases reuse values 0 to 4, so Max is 5.
 */
namespace MathStartNum {
    public enum PuzzleShowType {
        虚线方格,
        方格And头像,
        纯头像,
        方格And数字,
        纯数字,
        Dot = 虚线方格,
        Show = 方格And头像,
        Guide = 纯头像,
        ShowNum = 方格And数字,
        DotGuide = 纯数字,
        Max,
    }
}
