// Stand-in for the Umeng analytics SDK bridge (Talmenix.Product.UmengUniApi): records each event; timed events
// and pages stay open from their Begin to the End with the same name and label/key/value.
using System.Collections.Generic;
using D = System.Collections.Generic.Dictionary<string, string>;

namespace Talmenix.Product
{
    /// <summary>
    /// Calls and open events are only recorded in ProductCalls and the open sets and are never sent
    /// anywhere, unlike the Umeng SDK, which reports them to its analytics service.
    /// </summary>
    public static class UmengUniApi
    {
        public static readonly HashSet<string> OpenEvents = new HashSet<string>();
        public static readonly HashSet<string> OpenPages = new HashSet<string>();

        static void Begin(params object[] a) { ProductCalls.Record("Umeng.EventBegin", a); OpenEvents.Add(Key(a)); }
        static void End(params object[] a) { ProductCalls.Record("Umeng.EventEnd", a); OpenEvents.Remove(Key(a)); }
        static string Key(object[] a) { return string.Join("|", System.Array.FindAll(a, x => x is string)); }
        static void Ev(params object[] a) { ProductCalls.Record("Umeng.Event", a); }

        public static void Pay(float cash, int source, float coin) { ProductCalls.Record("Umeng.Pay", cash, source, coin); }
        public static void Buy(string item, int amount, float price) { ProductCalls.Record("Umeng.Buy", item, amount, price); }
        public static void Use(string item, int amount, float price) { ProductCalls.Record("Umeng.Use", item, amount, price); }
        public static void StartLevel(string level) { ProductCalls.Record("Umeng.StartLevel", level); }
        public static void FinishLevel(string level) { ProductCalls.Record("Umeng.FinishLevel", level); }
        public static void FailLevel(string level) { ProductCalls.Record("Umeng.FailLevel", level); }
        public static void SetUserLevel(int level) { ProductCalls.Record("Umeng.SetUserLevel", level); }
        public static void Bonus(float coin, int source) { ProductCalls.Record("Umeng.Bonus", coin, source); }
        public static void Bonus(string item, int amount, float price, int source) { ProductCalls.Record("Umeng.Bonus", item, amount, price, source); }

        public static void Event(string eventName) { Ev(eventName); }
        public static void Event(string eventName, bool toHash) { Ev(eventName, toHash); }
        public static void Event(string eventName, string label) { Ev(eventName, label); }
        public static void Event(string eventName, string label, bool toHash) { Ev(eventName, label, toHash); }
        public static void Event(string eventName, D attributes) { Ev(eventName, attributes); }
        public static void Event(string eventName, D attributes, bool toHash) { Ev(eventName, attributes, toHash); }
        public static void Event(string eventName, string key, string value) { Ev(eventName, key, value); }
        public static void Event(string eventName, string key, string value, bool toHash) { Ev(eventName, key, value, toHash); }
        public static void Event(string eventName, D attributes, int value) { Ev(eventName, attributes, value); }
        public static void Event(string eventName, D attributes, int value, bool toHash) { Ev(eventName, attributes, value, toHash); }
        public static void EventWithDict(string eventName, D attributes) { ProductCalls.Record("Umeng.EventWithDict", eventName, attributes); }

        public static void EventBegin(string eventName) { Begin(eventName); }
        public static void EventBegin(string eventName, bool toHash) { Begin(eventName, toHash); }
        public static void EventBegin(string eventName, string label) { Begin(eventName, label); }
        public static void EventBegin(string eventName, string label, bool toHash) { Begin(eventName, label, toHash); }
        public static void EventBegin(string eventName, string label, string value) { Begin(eventName, label, value); }
        public static void EventBegin(string eventName, string label, string value, bool toHash) { Begin(eventName, label, value, toHash); }
        public static void EventEnd(string eventName) { End(eventName); }
        public static void EventEnd(string eventName, bool toHash) { End(eventName, toHash); }
        public static void EventEnd(string eventName, string label) { End(eventName, label); }
        public static void EventEnd(string eventName, string label, bool toHash) { End(eventName, label, toHash); }
        public static void EventEnd(string eventName, string key, string value) { End(eventName, key, value); }
        public static void EventEnd(string eventName, string key, string value, bool toHash) { End(eventName, key, value, toHash); }

        public static void EventDuration(string eventName, int milliseconds) { ProductCalls.Record("Umeng.EventDuration", eventName, milliseconds); }
        public static void EventDuration(string eventName, int milliseconds, bool toHash) { ProductCalls.Record("Umeng.EventDuration", eventName, milliseconds, toHash); }
        public static void EventDuration(string eventName, string label, int milliseconds) { ProductCalls.Record("Umeng.EventDuration", eventName, label, milliseconds); }
        public static void EventDuration(string eventName, string label, int milliseconds, bool toHash) { ProductCalls.Record("Umeng.EventDuration", eventName, label, milliseconds, toHash); }

        public static void PageBegin(string pageName) { ProductCalls.Record("Umeng.PageBegin", pageName); OpenPages.Add(pageName); }
        public static void PageEnd(string pageName) { ProductCalls.Record("Umeng.PageEnd", pageName); OpenPages.Remove(pageName); }
    }
}
