/*
 * Shared table of the app's user-facing Chinese messages, read by field name. Some are plain text,
 * some are format templates, and some carry rich-text markup.
 */
namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Unlike const, static readonly fields are read at run time, so other assemblies see changed
    /// text without being rebuilt.
    /// </summary>
    public class TipDesc
    {

        /// <summary>
        /// Each value is the final display text, so changing it changes every place that reads the
        /// field; the field name never appears on screen.
        /// </summary>
        public static readonly string 请输入正确电话号码 = "请输入正确电话号码。";
        public static readonly string 登录成功 = "登录成功";
        public static readonly string 请输入验证码 = "请输入验证码。";
        public static readonly string 请输入密码 = "请输入密码。";
        /// <summary>
        /// The 6 to 20 in this text is only wording; no length check happens here.
        /// </summary>
        public static readonly string 密码长度不符合 = "密码长度需要6-20位,请重新输入。";
        public static readonly string 密码重置成功 = "密码重置成功。";
        public static readonly string 您没有安装微信 = "您没有安装微信。";
        /// <summary>
        /// {0} takes a megabyte figure and must be filled with string.Format, or the braces show
        /// literally. The color tags need a text component with rich text enabled.
        /// </summary>
        public static readonly string 下载流量消耗提示 = "本次下载将消耗<color=red>{0}</color>MB流量，为了确保您是家长，请进行以下验证";
        /// <summary>
        /// Uses the same {0} placeholder, and \n\n puts a blank line between the two sentences.
        /// </summary>
        public static readonly string 流量超出提示 = "流量超出设置范围，\n\n本次下载需要使用<color=red>{0}</color>MB流量。";
        public static readonly string 购买VIP提示 = "当前权益仅限<color=red>VIP</color>使用\n\n现在购买就能享受<color=red>VIP</color>尊享特权";
        /// <summary>
        /// The \n splits each of these download messages over two lines.
        /// </summary>
        public static readonly string DownloadCheckpointTip = "关卡正在下载中，\n先玩玩别的关卡吧。";
        public static readonly string DownloadMapTip = "地图正在下载中，\n请稍等。";
        public static readonly string DownloadSpriteTrainTip = "时间精灵还在伸懒腰，\n请稍等。";
        public static readonly string DownloadBattleAssetTip = "请稍等，\n正在下载比赛资源。";
        public static readonly string DownloadAssetTip = "请稍等，\n正在下载学习资源。";
        public static readonly string DownloadFailTip = "下载出错了，请重试。";
        public static readonly string CompleteLearningNewWordTip = "你真棒，今天的新字学习任务都完成了，明天再来学习新字吧。";
        public static readonly string CancelLoginTip = "没有登录是无法记录学习进度的哟！";
        public static readonly string NetworkDisconnectedTip = "网络连接失败，请检查网络后重试。";
        public static readonly string 询问继续之前剧情学习进度 = "上一次的学习没有完成，是否继续学习？";
        public static readonly string 无网络下载中断提示 = "网络连接失败，请检查网络后重新下载。";
        public static readonly string 版本更新提示 = "发现新版本，请前往应用市场更新。";
        public static readonly string 登录注册 = "登录注册";
        /// <summary>
        /// The digit is part of the wording, not a parameter.
        /// </summary>
        public static readonly string 一元购 = "1元购";
        public static readonly string 请稍候 = "请稍候";
        public static readonly string 打卡 = "打卡";
        public static readonly string 敬请期待 = "敬请期待！";
        /// <summary>
        /// Hex colour and size tags style only the wrapped span; 36 sets that span's font size.
        /// </summary>
        public static readonly string 一元购提示 = "集赞获取<color=#ECA651><size=36>1元体验课程</size></color>权限";
        public static readonly string 打卡提示 = "打卡得<color=#ff0000ff><size=36>永久使用权</size></color>";
        public static readonly string 绑定成功 = "绑定成功";
        public static readonly string 请绑定手机号 = "请绑定手机号";
        public static readonly string 微信登录失败 = "微信登录失败";
        public static readonly string 邀请好友失败 = "邀请好友失败";
        public static readonly string 比赛信息获取中 = "比赛信息获取中";
        public static readonly string 没匹配到重启匹配 = "努力匹配中,请稍候...";
        public static readonly string 更新宝宝信息成功 = "更新宝宝信息成功";
        public static readonly string 登录后才能参加好友对战 = "登录后才能参加好友对战哦！";
        public static readonly string 申请游客成功 = "申请游客账号成功";
        public static readonly string 申请游客失败 = "申请游客账号失败";
        public static readonly string 比赛数据更新失败 = "比赛游戏信息更新失败，请检查网络后重试";
        public static readonly string 获取支付渠道 = "支付渠道获取中...";
        public static readonly string 支付通道关闭 = "抱歉,该支付通道暂时关闭";
        public static readonly string 未开通支付宝支付 = "暂未开通支付宝支付,敬请期待";
        public static readonly string 其他未开通的支付方式 = "暂未开通该支付方式,敬请期待";
        public static readonly string 订单查询中 = "订单确认中";
        public static readonly string 订单查询失败联系客服 = "订单查询失败，请检查网络后重试！ 若仍然无法解决，请联系客服处理，对此造成的不便深表歉意。（客服QQ群：100000000，客服联系电话：10000000000）";
        public static readonly string 订单查询时无网络 = "网络连接失败，订单无法确认，请点击重试";
        public static readonly string 请求发送错误 = "请求发送错误,请检查网络";
        /// <summary>
        /// Escaped quotes put literal double quotes around the feature name in the displayed text.
        /// </summary>
        public static readonly string 登录查看每日报告 = "未登录，登录即可查看 \"每日报告\"";
        public static readonly string 登录查看能力水平 = "未登录，登录即可查看 \"汉字能力水平\"";
        public static readonly string 登录查看奖学金计划 = "未登录，登录即可查看 \"奖学金计划\"";
        public static readonly string 登录可打卡 = "未登录，登录即可打卡";
        public static readonly string LoginOutHint = "退出登录后，将无法继续为您同步学习数据，确定退出吗？";
        public static readonly string CancelLoginHint = "没有登录是无法记录学习进度的哟! 确定不登录吗?";
        public static readonly string 队伍过期 = "队伍过期，请重试。";
        public static readonly string 对方退出了游戏 = "对方退出了游戏。";
        public static readonly string 没有更新的数据 = "日子还没到哦~";
        public static readonly string 没有更早的数据 = "没有更早的数据哦~";
        public static readonly string 学习完成训练提示 = "今天的新字学习任务都完成了，快去精灵训练复习吧。";
        public static readonly string 精灵训练 = "精灵训练";
        public static readonly string 登陆失败 = "登陆失败。是否重试？";
        public static readonly string 请求录音权限 = "跟读汉字，需要录音权限哦。快去开启吧！";
        public static readonly string 请求相机权限 = "精灵图鉴，需要相机权限哦。快去开启吧！";
        public static readonly string 请求存储权限 = "保存需要存储权限哦。快去开启吧！";
        public static readonly string 学习达到上限 = "今日课程已完成，学习更多课程，请前往家长中心设置";
        public static readonly string 战斗引导对话 = "战斗引导对话";
        /// <summary>
        /// Full-width Chinese quotation marks need no escaping, unlike the ASCII quotes used above.
        /// </summary>
        public static readonly string 课程设置提示 = "无法设置“0课/天”，请先完成第1课的学习";
    }
}
