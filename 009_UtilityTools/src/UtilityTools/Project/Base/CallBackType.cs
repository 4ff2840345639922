/*
 * Eleven callback kinds valued 0 to 10; the last two members alias earlier values.
 */
namespace UtilityTools.Project.Base
{
    public enum CallBackType
    {
        验证码,
        登录,
        重置密码,
        修改密码,
        退出账号,
        注销账号,
        检测用户信息,
        获取商品信息,
        支付,
        是否登录,
        更新用户信息,
        登陆 = 登录,
        检查账户状态 = 检测用户信息,
    }
}
