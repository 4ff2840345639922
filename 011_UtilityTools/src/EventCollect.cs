/*
 * Each method passes its arguments unchanged to the UNI.Umeng method of the same name, with no
 * checks of its own.
 */
namespace UtilityTools
{
    /// <summary>
    /// Analytics events and page times, sent through UNI.Umeng.
    /// </summary>
    public static class EventCollect
    {
        public static void Event(string eventId, string label)
        {
            UNI.Umeng.Event(eventId, label);
        }

        /// <summary>
        /// Sends one key and value pair with the event where the other overload sends a label.
        /// </summary>
        public static void Event(string eventId, string key, string value)
        {
            UNI.Umeng.Event(eventId, key, value);
        }

        public static void PageBegin(string pageName)
        {
            UNI.Umeng.PageBegin(pageName);
        }

        public static void PageEnd(string pageName)
        {
            UNI.Umeng.PageEnd(pageName);
        }
    }
}
