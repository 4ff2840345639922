/*
 * Exposes general helpers through the UniApi attribute registry: a main-thread check and JSON
 * conversion that forwards to BBJson, always passing null as the second argument.
 */
using Talmenix.Uno;
using Talmenix.Uno.UniApi;

namespace Talmenix.Uno
{
    /// <summary>
    /// 全局静态方法
    /// </summary>
    [UniApiModule("Global", "全局接口，一般包含常用及杂项内容")]
    public static class GlobalModule
    {
        [UniApi(typeof(GlobalModule), UniApiPlatform.All, "判断当前线程是否是Unity主线程")]
        public static bool IsInMainThread()
        {
            return ThreadHelper.IsMainThread();
        }

        [UniApi(typeof(GlobalModule), UniApiPlatform.All, "将obj序列化成json字符串，更多用法请使用BBJson")]
        public static string ToJson(object obj)
        {
            return BBJson.Serialize(obj, null);
        }

        [UniApi(typeof(GlobalModule), UniApiPlatform.All, "将json字符串反序列化成BBJsonObject，更多用法请使用BBJson")]
        public static BBJsonObject FromJson(string jsonStr)
        {
            return BBJson.Deserialize(jsonStr, null);
        }

        /// <summary>
        /// Deserializes to a BBJsonObject first and then converts it with To&lt;T&gt;. When
        /// deserialization yields null, the result is default(T): null for classes and 0 for int.
        /// </summary>
        [UniApi(typeof(GlobalModule), UniApiPlatform.All, "将json字符串反序列化成你想要的类型T，更多用法请使用BBJson")]
        public static T FromJson<T>(string jsonStr)
        {
            var bbJsonObj = BBJson.Deserialize(jsonStr, null);
            if (bbJsonObj != null)
            {
                return bbJsonObj.To<T>();
            }
            return default(T);
        }
    }
}
