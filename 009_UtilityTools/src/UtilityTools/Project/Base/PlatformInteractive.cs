using System.Collections.Generic;
using Talmenix.Uno;
using static UNI;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class PlatformInteractive
    {
        #region 声明

        /// <summary>
        /// The two login calls set this and CheckUser clears it. It is read when the user-info
        /// change reply arrives, to choose which event to dispatch.
        /// </summary>
        private static bool IsLoginCallBack;
        /// <summary>
        /// Becomes true only when the native END_SPLASH message arrives. ChineseWelcome polls it
        /// every frame.
        /// </summary>
        public static bool LaunchDidAnimated = false;
        /// <summary>
        /// Event key that is dispatched with true every time StopStartVideo runs.
        /// </summary>
        public const string StartSplashed = "StartSplashed";

        #endregion

        #region 通用

        /// <summary> 获取设备名 </summary>
        public static string GetDeviceModel()
        {
            // Returns null when the native call gives back no data.
            return Native.OpenProtocolForData("talmenix://base/getDeviceModel")?.AsString();
        }

        /// <summary>
        /// 获取手机内存大小 单位MB
        /// </summary>
        public static int GetAvailMemory()
        {
            // -1 is returned when the native side gives no data, so callers must treat negative
            // values as unknown.
            int memorySize = -1;
            BBJsonObject data = Native.OpenProtocolForData("talmenix://util/getAvailMemory");
            if (data != null)
            {
                DebugBuild.Log("GetAvailMemory(Byte):" + data.To<long>());
                // The native value is in bytes. Integer division truncates, so 1,572,864 bytes
                // gives 1 MB and anything under 1 MB gives 0.
                memorySize = (int)(data.To<long>() / (1024 * 1024));
            }

            return memorySize;
        }

        /// <summary>
        /// Sorts a megabyte count into a label, and each range includes its lower bound. For
        /// example, 1024 and 3071 both give "1-3G". Negative values, such as the -1 from
        /// GetAvailMemory, fall into the lowest label.
        /// </summary>
        public static string GetDesFromMb(int mb)
        {
            string memoryDes = "500MB以下";
            if (mb < 500)
            {
                memoryDes = "500MB以下";
            }
            else if (mb >= 500 && mb < 1024)
            {
                memoryDes = "500MB-1G";
            }
            else if (mb >= 1024 && mb < 3072)
            {
                memoryDes = "1-3G";
            }
            else if (mb >= 3072 && mb < 6144)
            {
                memoryDes = "3G-6G";
            }
            else
            {
                memoryDes = "6G以上";
            }

            return memoryDes;
        }

        #endregion

        #region 账号相关方法

        /// <summary>
        /// 打开家长中心界面
        /// </summary>
        public static void ShowParentCenter()
        {
            Native.OpenProtocolForData("talmenix://business/showParentCenter");
        }

        /// <summary>
        /// 获取用户信息
        /// </summary>
        public static string GetGetUserInfo()
        {
            return Native.OpenProtocolForData("talmenix://account/getUserInfo")?.AsString();
        }

        #endregion

        #region 调其他app

        public static void ShowToast(string message)
        {
            Native.ShowToast(message);
        }

        #endregion

        #region 送审相关

        /// <summary>
        /// 发送验证码
        /// </summary>
        public static void SendCode(string phoneNumber)
        {
            Native.OpenProtocolForSuccess("talmenix://account/postSendCode", new { phone = phoneNumber });
        }

        /// <summary>
        /// 验证码登录
        /// </summary>
        public static void CodeLogin(string phone, string code)
        {
            // This is set before the request, so a later user-info change reply is dispatched as
            // 登陆 instead of 检查账户状态.
            IsLoginCallBack = true;
            Native.OpenProtocolForSuccess("talmenix://account/postLogin", new { phone = phone, code = code });
        }

        /// <summary>
        /// 密码登录
        /// </summary>
        public static void PasswordLogin(string phone, string password)
        {
            // Uses the same flag and postLogin protocol as CodeLogin. The only difference is that
            // it sends a password instead of a code.
            IsLoginCallBack = true;
            Native.OpenProtocolForSuccess("talmenix://account/postLogin", new { phone = phone, password = password });
        }

        /// <summary>
        /// 重置密码
        /// </summary>
        public static void ResetPassword(string phone, string password, string code)
        {
            Native.OpenProtocolForSuccess("talmenix://account/postResetPassword", new { phone = phone, password = password, code = code });
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        public static void UpdatePassword(string oldPassword, string newPasword)
        {
            Native.OpenProtocolForSuccess("talmenix://account/postUpdatePassword", new { oldPassword = oldPassword, newPasword = newPasword });
        }

        /// <summary>
        /// 显示护眼模式
        /// </summary>
        public static void ShowEyeCareModel()
        {
            // Showing sends a display value of 1, while hiding sends no payload.
            Native.OpenProtocolForSuccess("talmenix://account/showEyeCareModel", new { display = 1 });
        }

        /// <summary>
        /// 隐藏护眼模式
        /// </summary>
        public static void HideEyeCareModel()
        {
            Native.OpenProtocolForSuccess("talmenix://account/hideEyeCareModel");
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        public static void LoginOut()
        {
            // Dispatches 退出账号 locally with null data right after the native call, without waiting
            // for a reply.
            Native.OpenProtocolForSuccess("talmenix://account/loginOut");
            NotificationManager<CallBackType, string>.Instance.DispatchEvent(CallBackType.退出账号, null);
        }

        /// <summary>
        /// 注销账号
        /// </summary>
        public static void Unregister(string phone, string code)
        {
            // Also dispatches 退出账号 at once. The separate 注销账号 event is dispatched only when the
            // unregister reply arrives.
            Native.OpenProtocolForSuccess("talmenix://account/postUnregister", new { phone = phone, code = code });
            NotificationManager<CallBackType, string>.Instance.DispatchEvent(CallBackType.退出账号, null);
        }

        /// <summary>
        /// 检查账户
        /// </summary>
        public static void CheckUser()
        {
            // Cleared before the check so that a later user-info reply is reported as 检查账户状态.
            IsLoginCallBack = false;
            Native.OpenProtocolForSuccess("talmenix://account/postCheckUser");
        }

        /// <summary>
        /// 获取商品信息
        /// </summary>
        public static void GetSkuDetails()
        {
            Native.OpenProtocolForSuccess("talmenix://account/getSkuDetails");
        }

        /// <summary>
        /// 第三方支付
        /// </summary>
        public static void ThirdPay(string productId, string money)
        {
            Native.OpenProtocolForSuccess("talmenix://account/thirdPay", new { productId = productId, money = money });
        }

        /// <summary>
        /// 更新个人信息
        /// </summary>
        public static void UpdateUserInfo(string name, string birthday, string sex)
        {
            Native.OpenProtocolForSuccess("talmenix://account/updateUserInfo", new { name = name, birthday = birthday, sex = sex });
        }

        /// <summary>
        /// 加入qq群
        /// </summary>
        public static void JoinQQGroup()
        {
            Native.OpenProtocolForSuccess("talmenix://apk/joinQQGroup", new { data = "" });
        }

        public static void OpenUserAgreement()
        {
            Native.OpenProtocolForSuccess("talmenix://business/showWebUserAgreement", new { fullScreen = true });
        }

        public static void OpenPrivacyAgreement()
        {
            Native.OpenProtocolForSuccess("talmenix://business/showWebPrivacyAgreement", new { fullScreen = true });
        }

        /// <summary>
        /// 打开反馈
        /// </summary>
        public static void OpenFeedback()
        {
            // The feedback screen gets a question-to-answers dictionary as JSON under the
            // discloser key.
            Native.OpenProtocolForSuccess("talmenix://business/openFeedback", 
                new
                {
                    discloser =Json()
                });
            
            
            DebugBuild.Log("=================尝试打开反馈界面==============");
        }

        /// <summary>
        /// Maps each question to a list of answers and serializes the map with BBJson. The result
        /// is also written to the error log.
        /// </summary>
        private static string Json()
        {
            List<string> crashAnswers =new List<string>
            {
                "请先确认游戏是最新版本，然后清空手机上其他软件的进程在试试。若仍然无法解锁，请反馈给我们您的手机型号、系统版本、闪退游戏名称。",
            };
            List<string> noMusicAnswers =new List<string>
            {
                "请先确认游戏是最新版本，如果已是最新版本，则麻烦清空下游戏进程，再次打开游戏。"
            };
           Dictionary<string,List<string>> objectJson = new Dictionary<string, List<string>>()
           {
               { "游戏黑屏闪退怎么办？" ,crashAnswers},
               { "游戏没有背景音乐？",noMusicAnswers}
           };
           string outPut = BBJson.Serialize(objectJson);
           DebugBuild.LogError(outPut);
           return outPut;
        }

        /// <summary>
        /// 本地隐私协议
        /// </summary>
        public static void OpenPrivacyAgreementLocal()
        {
            Native.OpenProtocolForSuccess("talmenix://account/showPrivacyAgreement", new { fullScreen = false });
        }

        /// <summary>
        /// 是否已经是会员
        /// </summary>
        public static bool IsVIP()
        {
            BBJsonObject result = Native.OpenProtocolForData("talmenix://account/isMembers");
            // A missing native result counts as not a member.
            return (result != null) && result.AsBool();
        }

        /// <summary>
        /// 打开游戏
        /// </summary>
        public static void OpenLink(string appKey)
        {
            Native.OpenProtocolForSuccess("talmenix://apk/openLink", new { appKey = appKey });
        }
        

        public static Dictionary<string, string> GetHeaderInfo()
        {
            // Always returns a new empty dictionary, so callers get no extra headers.
            return new Dictionary<string, string>();
        }

        #endregion

        #region 回调api

        [HandleNativeMessage("PARENT_CENTER_SEND_CODE_CALLBACK")]
        private static void PARENT_CENTER_SEND_CODE_CALLBACK(string data)
        {
            DebugBuild.LogError("SEND_CODE:" + data);
            NotificationManager<CallBackType, string>.Instance.DispatchEvent(CallBackType.验证码, data);
        }

        [HandleNativeMessage("PARENT_CENTER_USER_INFO_CHANGE_CALLBACK")]
        private static void PARENT_CENTER_USER_INFO_CHANGE_CALLBACK(string data)
        {
            DebugBuild.LogError("USER_INFO_CHANGE:" + data);
            // One native message serves two kinds of request. IsLoginCallBack chooses 登陆 after
            // CodeLogin or PasswordLogin. It chooses 检查账户状态 after CheckUser, or before any of
            // them, because the flag starts false.
            NotificationManager<CallBackType, string>.Instance.DispatchEvent(IsLoginCallBack ? CallBackType.登陆 : CallBackType.检查账户状态, data);
        }

        [HandleNativeMessage("PARENT_CENTER_RESET_PASSWORD_CALLBACK")]
        private static void PARENT_CENTER_RESET_PASSWORD_CALLBACK(string data)
        {
            DebugBuild.LogError("RESET_PASSWORD:" + data);
            NotificationManager<CallBackType, string>.Instance.DispatchEvent(CallBackType.重置密码, data);
        }

        [HandleNativeMessage("PARENT_CENTER_UPDATE_PASSWORD_CALLBACK")]
        private static void PARENT_CENTER_UPDATE_PASSWORD_CALLBACK(string data)
        {
            DebugBuild.LogError("UPDATE_PASSWORD:" + data);
            NotificationManager<CallBackType, string>.Instance.DispatchEvent(CallBackType.修改密码, data);
        }

        [HandleNativeMessage("PARENT_CENTER_UNREGISTER_CALLBACK")]
        private static void PARENT_CENTER_UNREGISTER_CALLBACK(string data)
        {
            DebugBuild.LogError("UNREGISTER:" + data);
            NotificationManager<CallBackType, string>.Instance.DispatchEvent(CallBackType.注销账号, data);
        }

        [HandleNativeMessage("PARENT_CENTER_GET_SKU_DETAILS_CALLBACK")]
        private static void PARENT_CENTER_GET_SKU_DETAILS_CALLBACK(string data)
        {
            DebugBuild.LogError("SKU_DETAILS:" + data);
            NotificationManager<CallBackType, string>.Instance.DispatchEvent(CallBackType.获取商品信息, data);
        }

        [HandleNativeMessage("PARENT_CENTER_PAY_CALLBACK")]
        private static void PARENT_CENTER_PAY_CALLBACK(string data)
        {
            DebugBuild.LogError("PAY:" + data);
            NotificationManager<CallBackType, string>.Instance.DispatchEvent(CallBackType.支付, data);
        }

        #endregion

        /// <summary>
        /// The first call marks the splash as started, closes the splash screen after 0.5 s and
        /// enters the welcome flow after 0.8 s. Later calls enter the welcome flow at once. Every
        /// call then dispatches StartSplashed with true.
        /// </summary>
        private static void StopStartVideo()
        {
            if (!HadStartSplash)
            {
                HadStartSplash = true;
                MyCoroutine.Ins.InvokeWaitForSeconds(() => { Welcome.CloseSplashScreen(); }, 0.5f);
                MyCoroutine.Ins.InvokeWaitForSeconds(Welcome.Enter, 0.8f);
            }
            else
            {
                Welcome.Enter();
            }

            NotificationManager<string, bool>.Instance.DispatchEvent(StartSplashed,true);
        }

        public static void StartSplash()
        {
            // Both branches call StopStartVideo. The flag only decides whether the warning is
            // logged.
            if (HadStartSplash==false)
            {
                DebugBuild.LogWarning("==================关闭开场视频[ShowedStartProgress]===================");
                StopStartVideo();
            }
            else
            {
                StopStartVideo();
            }
        }

        /// <summary>
        /// Only StopStartVideo sets this, so it records whether the delayed splash close has
        /// already been scheduled.
        /// </summary>
        public static bool HadStartSplash = false;

        [HandleNativeMessage("END_SPLASH")]
        private static void HandleEndSplash(string isShowedProgress)
        {
            DebugBuild.LogWarning("==================开场视频播放完毕==================="+isShowedProgress);
            // The argument is only logged. Receiving the message is what ends the wait in
            // ChineseWelcome.
            LaunchDidAnimated = true;
        }
    }
}
