// Stand-in for the native shell's bridge (Talmenix.Product.NativeUniApi). Protocol calls ("talmenix://area/name") are
// recorded; the shell's own screens (agreements, feedback, parent centre, eye-care mode) open, while calls that need
// the account or billing service or another app fail: a sign-in or a code request is answered as refused (code 0 and a
// message) through the native message that the game's handlers read. Signed out and unpaid unless a test sets UserInfo
// or Member.
// Device questions are answered from this machine: model, free memory, disk space, files in the app folder
// (Application.persistentDataPath, also the SD card here) and in the app's assets (Assets/StreamingAssets).
using System;
using System.IO;
using Talmenix.Uno;
using UnityEngine;

namespace Talmenix.Product
{
    public static class NativeUniApi
    {
        public static string UserInfo;
        public static bool Member;
        public static bool EyeCareShown { get; private set; }
        static readonly string[] ShellScreens = { "account/showEyeCareModel", "account/hideEyeCareModel", "account/showPrivacyAgreement", "account/loginOut",
            "business/showWebUserAgreement", "business/showWebPrivacyAgreement", "business/openFeedback", "business/showParentCenter" };

        // The shell has no launch animation here: it tells the game at start that it ended, through the game's handlers.
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        static void LaunchAnimationEnded() => UtilityTools.Project.Base.HandleNativeMessageAttribute.Dispatch("END_SPLASH", "false");

        static string Open(string call, string url, object keyValueObject)
        {
            ProductCalls.Record(call, url, keyValueObject);
            var path = url.StartsWith("talmenix://") ? url.Substring("talmenix://".Length) : url;
            if (path == "account/showEyeCareModel" || path == "account/hideEyeCareModel") EyeCareShown = path == "account/showEyeCareModel";
            if (path == "account/loginOut") UserInfo = null;
            if (path == "account/postLogin") Refuse("PARENT_CENTER_USER_INFO_CHANGE_CALLBACK", "登录失败");
            if (path == "account/postSendCode") Refuse("PARENT_CENTER_SEND_CODE_CALLBACK", "验证码发送失败");
            return path;
        }

        static void Refuse(string message, string msg) =>
            UtilityTools.Project.Base.HandleNativeMessageAttribute.Dispatch(message, "{\"code\":0,\"msg\":\"" + msg + "\"}");

        public static BBJsonObject OpenProtocolForData(string url, object keyValueObject)
        {
            switch (Open("Native.OpenProtocolForData", url, keyValueObject))
            {
                case "base/getDeviceModel": return new BBJsonObject(Environment.MachineName);
                case "util/getAvailMemory": return new BBJsonObject(AvailableMemory());
                case "account/isMembers": return new BBJsonObject(Member);
                case "account/getUserInfo": return UserInfo == null ? null : new BBJsonObject(UserInfo);
                default: return null;
            }
        }

        public static bool OpenProtocolForSuccess(string url, object keyValueObject)
        {
            return Array.IndexOf(ShellScreens, Open("Native.OpenProtocolForSuccess", url, keyValueObject)) >= 0;
        }

        static long AvailableMemory()
        {
            const string key = "MemAvailable:";
            if (File.Exists("/proc/meminfo"))
                foreach (var line in File.ReadLines("/proc/meminfo"))
                    if (line.StartsWith(key)) return long.Parse(line.Substring(key.Length).Trim().Split(' ')[0]) * 1024;
            var info = GC.GetGCMemoryInfo();
            return info.TotalAvailableMemoryBytes - info.MemoryLoadBytes;
        }

        public static void ShowAppStore(string id, string appkey) { ProductCalls.Record("Native.ShowAppStore", id, appkey); }
        public static void ShowAppStore(string appKey) { ProductCalls.Record("Native.ShowAppStore", appKey); }
        public static bool IsInstalled(string appkey) { return false; }
        public static void ShowToast(string message) { ProductCalls.Record("Native.ShowToast", message); }
        public static int GetFreeDiskSpaceInMB() { return (int)(new DriveInfo(Application.persistentDataPath).AvailableFreeSpace >> 20); }
        public static int GetTotoalDiskSpaceInMB() { return (int)(new DriveInfo(Application.persistentDataPath).TotalSize >> 20); }
        public static void JoinQQGroup() { ProductCalls.Record("Native.JoinQQGroup"); }
        public static string GetBasicConfig(string key) { return null; }
        public static void PlayMv() { ProductCalls.Record("Native.PlayMv"); }
        public static bool HasSDCardPermission() { return Directory.Exists(GetSDCardPath()); }
        public static string GetTalmenixFolderPath() { return Path.Combine(GetSDCardPath(), "Talmenix"); }
        public static string GetSDCardPath() { return Application.persistentDataPath; }
        public static byte[] ReadFromAssets(string path) { return Java.PlatformSystem.readFromAssets(path); }
        public static bool IsFileExistsInAppDir(string path) { return File.Exists(Path.Combine(Application.persistentDataPath, path)); }

        public static byte[] ReadFileFromAppDir(string path)
        {
            path = Path.Combine(Application.persistentDataPath, path);
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        public static void WriteFileToAppDir(string path, byte[] bytes)
        {
            ProductCalls.Record("Native.WriteFileToAppDir", path, bytes?.Length);
            path = Path.Combine(Application.persistentDataPath, path);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
        }

        public static void OpenSettings() { ProductCalls.Record("Native.OpenSettings"); }
    }
}
