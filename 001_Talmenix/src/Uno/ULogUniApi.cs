using Talmenix.Uno.UniApi;

namespace Talmenix.Uno
{
    /// <summary>
    /// Scripting access to ULog; UNI.Log reaches these by name.
    /// </summary>
    [UniApiModule("Log", "日志")]
    public static class ULogUniApi
    {
        [UniApi(typeof(ULogUniApi), UniApiPlatform.All, "输出Info日志")]
        public static void Info(object[] objs) { ULog.Info(objs); }

        [UniApi(typeof(ULogUniApi), UniApiPlatform.All, "输出Debug日志")]
        public static void Debug(object[] objs) { ULog.Debug(objs); }

        [UniApi(typeof(ULogUniApi), UniApiPlatform.All, "输出Warning日志")]
        public static void Warning(object[] objs) { ULog.Warning(objs); }

        [UniApi(typeof(ULogUniApi), UniApiPlatform.All, "输出Error日志")]
        public static void Error(object[] objs) { ULog.Error(objs); }

        /// <summary>
        /// Spelled as UNI.Log asks for it.
        /// </summary>
        [UniApi(typeof(ULogUniApi), UniApiPlatform.All, "输出Exception日志")]
        public static void Excepiton(object[] objs) { ULog.Exception(objs); }
    }
}
