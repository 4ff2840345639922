/// <summary>
/// 图片类型 专门用在 难度5
/// </summary>
public enum PicType
{
    /// <summary>
    /// Values are written out explicitly: serialized fields and the picture config hold them, so
    /// renumbering would change their meaning.
    /// </summary>
    Null = 0,
    //难度 4
    简单图形 = 1,
    果蔬 = 2,
    //难度 5
    简单图形2 = 3,
    None = Null,
    A = 简单图形,
}

namespace MathStartNum
{
    #region 枚举类型

    /// <summary>
    /// 拼图块的分类 检验 选中的拼图块的分类
    /// </summary>
    public enum PuzzlePartClassifyType
    {
        横条=0,
        竖条,
        不规则,
        Lr = 横条,
        Ud = 竖条,
        Irregular = 不规则,
    }

    /// <summary>
    /// 发送的通知
    /// ps ： 记得在需要的类中注册 通知
    /// </summary>
    public enum NotificationEvent
    {
        /// <summary>
        /// The first member is pinned to 0 and the rest follow in order, so inserting a member
        /// shifts the values of all later ones.
        /// </summary>
        销毁小方块 = 0,
        分解组合,
        拼图选择界面弹出,
        拼图选择界面点箭头收回,
        拼图选择界面主动弹出,
        拼图选择界面选择拼图收回,
        checkComplete,
        puzzleEndShipCallBackTask,
        AppPause,
        PuzzleShowMaskUI,
        PuzzleShowCoinUI,
        PuzzleHideMaskUI,
        PuzzleHideCoinUI,
        ToSelectScenceOpenSelect = 拼图选择界面弹出,
        HideSelectScenceBtnIngAnimation = 拼图选择界面点箭头收回,
        ToSelectSence = 拼图选择界面主动弹出,
        ResetSelectScenceBtnIngAnimation = 拼图选择界面选择拼图收回,
    }
    
    #endregion
}
