using Talmenix.Uno.Internal;

namespace Talmenix.Uno
{
    /// <summary>
    /// Channel facts for UNI.Global, which finds these by name. Channel and language come from
    /// BasicEntry; the channel kinds are UnoCfg flags ("channel_international",
    /// "channel_kindof_international", "channel_chinese_international",
    /// "channel_simplified_chinese_only").
    /// </summary>
    public static class BasicEntryInternalExt
    {
        public static string CodeName()
        {
            return UnoConfExtTalmenixEntry.CodeName();
        }

        public static BabyChannel Channel()
        {
            return BasicEntry.Ins.Channel();
        }

        /// <summary>
        /// The channel's code, "channel_string" in UnoCfg.
        /// </summary>
        public static string ChannelString()
        {
            return UnoCfg.App.GetString("channel_string");
        }

        public static bool IsChannelInternational()
        {
            return UnoCfg.App.GetBool("channel_international");
        }

        public static bool IsKindofInternational()
        {
            return IsChannelInternational() || UnoCfg.App.GetBool("channel_kindof_international");
        }

        public static bool IsChineseInternational()
        {
            return UnoCfg.App.GetBool("channel_chinese_international");
        }

        public static bool IsSimplifiedChineseOnly()
        {
            return UnoCfg.App.GetBool("channel_simplified_chinese_only");
        }

        /// <summary>
        /// True for "zh" and its variants such as "zht".
        /// </summary>
        public static bool IsLanguageKindofChinese()
        {
            return GetLanguage().StartsWith("zh");
        }

        public static string GetLanguage()
        {
            return BasicEntry.Ins.GetLanguage();
        }
    }
}
