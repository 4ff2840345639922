/*
 * Sends pay, buy, use, level, bonus and custom events to one analytics target type. Every method
 * is void and forwards at once, with no platform check. The many Event, EventBegin, EventEnd and
 * EventDuration overloads differ by argument types: an optional label or key and value, an
 * attribute dictionary, an int value and a trailing toHash flag. C# picks an overload by the
 * static types of the arguments, and the wrapper then sends a type array naming those same types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static UniApi;

public static partial class UNI
{

    /// <summary>
    /// Analytics forwarded to Talmenix.Product.UmengUniApi in Assembly-CSharp. None of these
    /// wrappers checks the platform, so every call is made wherever the code runs. Many overloads
    /// share a name and differ only in their type arrays, which must stay in step with the argument
    /// arrays.
    /// </summary>
    public static class Umeng
    {
        //[json小包]消费分析：统计玩家在游戏中“花钱”的情况。
        public static void Pay(float cash, int source, float coin)
        {
            //cash needs to calc by virtual coin and exchange

            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "Pay",
                   new object[] { cash, source, coin },
                   new System.Type[] { typeof(float), typeof(int), typeof(float) }
                   );
        }

        //[json小包]消费分析：统计玩家在游戏中“花钱”的情况。 
        public static void Buy(string item, int amount, float price)
        {
            // Buy and Use share the type array {string, int, float}, so only the method name
            // string separates them.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "Buy",
                   new object[] { item, amount, price },
                   new System.Type[] { typeof(string), typeof(int), typeof(float) }
                   );
        }

        //[json小包]消费分析：玩家使用付费物品的情况。
        public static void Use(string item, int amount, float price)
        {
            // amount is an int and price a float, so Use("x", 2, 1.5) does not compile, because
            // the double 1.5 does not convert to float. Write 1.5f.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "Use",
                   new object[] { item, amount, price },
                   new System.Type[] { typeof(string), typeof(int), typeof(float) }
                   );
        }


        //[json小包]玩家关卡：玩家开始某关卡游戏。
        public static void StartLevel(string level)
        {
            // The three level methods take only the level string and differ only in their method
            // name strings.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "StartLevel",
                   new object[] { level },
                   new System.Type[] { typeof(string) }
                   );
        }

        //[json小包]玩家关卡：玩家完成某关卡游戏。 
        public static void FinishLevel(string level)
        {
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "FinishLevel",
                   new object[] { level },
                   new System.Type[] { typeof(string) }
                   );
        }

        //[json小包]玩家关卡：玩家某一关卡失败。
        public static void FailLevel(string level)
        {
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "FailLevel",
                   new object[] { level },
                   new System.Type[] { typeof(string) }
                   );
        }


        //[json小包]玩家等级:玩家游戏等级统计，统计达成该等级的玩家数、中位数、平均数、离散度等，方便游戏后续调整。
        public static void SetUserLevel(int level)
        {
            // Here the level is an int, unlike the string level of the level methods above.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "SetUserLevel",
                   new object[] { level },
                   new System.Type[] { typeof(int) }
                   );
        }


        //[json小包]虚拟币系统：游戏中分钱币系统，有多级分钱币的直接把低级的转入高级的，分别进行转入、转出统计。
        public static void Bonus(float coin, int source)
        {
            // Bonus(1.5f, 2) binds here, and so does Bonus(1, 2), with 1 converted to 1f. The
            // four-argument Bonus binds only when the first argument is a string item name.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "Bonus",
                   new object[] { coin, source },
                   new System.Type[] { typeof(float), typeof(int) }
                   );
        }

        //[json小包] 虚拟币系统：虚拟物品，可以根据价格和数量进行折算成金币，折算成成金用于虚拟币统计。
        public static void Bonus(String item, int amount, float price, int source)
        {
            // Four entries line up as item, amount, price, source with {string, int, float, int}.
            // Swapping amount and source would still compile and match the type array.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "Bonus",
                   new object[] { item, amount, price, source },
                   new System.Type[] { typeof(string), typeof(int), typeof(float), typeof(int) }
                   );
        }


        //[json小包]用户自定义事件：事件次数统计，统计每个游戏中自定义事件的触发次数。
        public static void Event(String eventName)
        {
            // The single-string Event. A name given alone always binds here.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "Event",
                   new object[] { eventName },
                   new System.Type[] { typeof(string) }
                   );
        }

        //[json小包]用户自定义事件：事件次数统计，统计每个游戏中自定义事件的触发次数。
        public static void Event(String eventName, bool toHash)
        {
            // Event("x", true) binds here with {string, bool}, while Event("x", "y") binds to the
            // label form below.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "Event",
                   new object[] { eventName, toHash },
                   new System.Type[] { typeof(string), typeof(bool) }
                   );
        }

        //[json小包]用户自定义事件：事件次数统计，统计每个游戏中自定义事件的触发次数。
        public static void Event(String eventName, String label)
        {
            // Event("x", null) does not compile, since null fits both this label form and the
            // dictionary form and neither type converts to the other. A typed variable picks one.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "Event",
                   new object[] { eventName, label },
                   new System.Type[] { typeof(string), typeof(string) }
                   );
        }

        //[json小包]用户自定义事件：事件次数统计，统计每个游戏中自定义事件的触发次数。
        public static void Event(String eventName, String label, bool toHash)
        {
            // Adding toHash as the last argument moves a form to its toHash twin, here {string,
            // string, bool}.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "Event",
                   new object[] { eventName, label, toHash },
                   new System.Type[] { typeof(string), typeof(string), typeof(bool) }
                   );
        }

        //[json小包]用户自定义事件：事件次数统计，统计每个游戏中自定义事件的触发次数。
        public static void Event(String eventName, Dictionary<string, string> attributes)
        {
            // The dictionary is passed by reference in the argument array and described as
            // Dictionary<string, string>, whatever the runtime type of the object.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "Event",
                   new object[] { eventName, attributes },
                   new System.Type[] { typeof(string), typeof(Dictionary<string, string>) }
                   );
        }

        //[json小包]用户自定义事件：事件次数统计，统计每个游戏中自定义事件的触发次数。
        public static void Event(String eventName, Dictionary<string, string> attributes, bool toHash)
        {
            // Here the third value is a bool. With an int in that place, the numeric value form
            // below binds instead.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "Event",
                   new object[] { eventName, attributes, toHash },
                   new System.Type[] { typeof(string), typeof(Dictionary<string, string>), typeof(bool) }
                   );
        }

        //[json小包]用户自定义事件：事件次数统计，统计每个游戏中自定义事件的触发次数。
        public static void Event(String eventName, String key, String value)
        {
            // Three strings bind here as name, key and value. With two strings, the second one is
            // the label; with three, the second one is the key.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "Event",
                   new object[] { eventName, key , value },
                   new System.Type[] { typeof(string), typeof(string), typeof(string) }
                   );
        }

        //[json小包]用户自定义事件：事件次数统计，统计每个游戏中自定义事件的触发次数。
        public static void Event(String eventName, String key, String value, bool toHash)
        {
            // As in every toHash overload, the bool goes last in both arrays, after all the
            // strings.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "Event",
                   new object[] { eventName, key, value, toHash },
                   new System.Type[] { typeof(string), typeof(string), typeof(string), typeof(bool) }
                   );
        }

        //[json小包]用户自定义事件：自定义事件数值型统计，可以统计设定事件相关的数值，如付费类事件的付费金额值。
        public static void Event(String eventName, Dictionary<string, string> attributes, int value)
        {
            // Event("x", attrs, 5) binds here with {string, Dictionary<string, string>, int}.
            // Event("x", attrs, true) binds to the toHash form above, since int and bool do not
            // convert to each other.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "Event",
                   new object[] { eventName, attributes, value },
                   new System.Type[] { typeof(string), typeof(Dictionary<string, string>), typeof(int) }
                   );
        }

        //[json小包]用户自定义事件：自定义事件数值型统计，可以统计设定事件相关的数值，如付费类事件的付费金额值。
        public static void Event(string eventName, Dictionary<string, string> attributes, int value, bool toHash)
        {
            // The four-entry form carries both the int value and toHash, in that order: {string,
            // Dictionary<string, string>, int, bool}.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "Event",
                   new object[] { eventName, attributes, value, toHash },
                   new System.Type[] { typeof(string), typeof(Dictionary<string, string>), typeof(int), typeof(bool) }
                   );
        }




        //用户自定义事件:事件参数统计，在某自定义事件统计的基础上，可以加载统计相应事件属性的相关统计。
        public static void EventWithDict(string eventName, Dictionary<string, string> attributes)
        {
            // Sends the same arguments and types as Event(string, Dictionary<string, string>), but
            // under its own method name string, so the target receives them as a separate call.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "EventWithDict",
                   new object[] { eventName, attributes },
                   new System.Type[] { typeof(string), typeof(Dictionary<string, string>) }
                   );
        }




        //[计数事件]录入自定义计数事件	
        public static void EventBegin(string eventName)
        {
            // The EventBegin overloads mirror Event's string forms, with one to three strings and
            // an optional toHash, but none of them takes a dictionary.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "EventBegin",
                   new object[] { eventName },
                   new System.Type[] { typeof(string) }
                   );
        }
        //[计数事件]录入自定义计数事件
        public static void EventBegin(string eventName, bool toHash)
        {
            // EventBegin("x", true) binds here, while EventBegin("x", "y") binds to the label form
            // below.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "EventBegin",
                   new object[] { eventName , toHash},
                   new System.Type[] { typeof(string),typeof(bool) }
                   );
        }
        //[计数事件]录入自定义计数事件	
        public static void EventBegin(string eventName, string label)
        {
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "EventBegin",
                   new object[] { eventName,label },
                   new System.Type[] { typeof(string),typeof(string) }
                   );
        }
        //[计数事件]录入自定义计数事件	
        public static void EventBegin(string eventName, string label, bool toHash)
        {
            // toHash follows the label, so the arrays read {name, label, toHash} and {string,
            // string, bool}.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "EventBegin",
                   new object[] { eventName, label ,toHash},
                   new System.Type[] { typeof(string), typeof(string),  typeof(bool) }
                   );
        }

        //[计数事件]录入自定义计数事件
        public static void EventBegin(string eventName, string label, string value)
        {
            // This three-string EventBegin calls its second string label, while the three-string
            // EventEnd calls it key. Both send {string, string, string}, so the parameter names do
            // not change what the target receives.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "EventBegin",
                   new object[] { eventName, label , value },
                   new System.Type[] { typeof(string), typeof(string), typeof(string) }
                   );
        }

        //[计数事件]录入自定义计数事件	
        public static void EventBegin(string eventName, string label, string value, bool toHash)
        {
            // Four entries with toHash last: {string, string, string, bool}.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "EventBegin",
                   new object[] { eventName, label, value, toHash },
                   new System.Type[] { typeof(string), typeof(string), typeof(string), typeof(bool) }
                   );
        }


        //[计数事件]录入自定义计数事件
        public static void EventEnd(string eventName)
        {
            // EventEnd has the same six shapes as EventBegin. Nothing here pairs an end with its
            // begin beyond the strings passed.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "EventEnd",
                   new object[] { eventName },
                   new System.Type[] { typeof(string) }
                   );
        }
        //[计数事件]录入自定义计数事件
        public static void EventEnd(string eventName, bool toHash)
        {
            // EventEnd("x", true) binds here, and EventEnd("x", "y") binds to the label form
            // below.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "EventEnd",
                   new object[] { eventName, toHash },
                   new System.Type[] { typeof(string), typeof(bool) }
                   );
        }
        //[计数事件]录入自定义计数事件
        public static void EventEnd(string eventName, string label)
        {
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "EventEnd",
                   new object[] { eventName, label },
                   new System.Type[] { typeof(string), typeof(string) }
                   );
        }
        //[计数事件]录入自定义计数事件	
        public static void EventEnd(string eventName, string label, bool toHash)
        {
            // Same layout as the matching EventBegin overload, with toHash last.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "EventEnd",
                    new object[] { eventName,label , toHash },
                   new System.Type[] { typeof(string), typeof(string), typeof(bool) }
                   );
        }

        //[计数事件]录入自定义计数事件
        public static void EventEnd(string eventName, string key, string value)
        {
            // Three strings bind here as eventName, key and value, in that order in both arrays.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "EventEnd",
                   new object[] {eventName,key,value},
                   new System.Type[] { typeof(string), typeof(string), typeof(string) }
                   );
        }

        //[计数事件]录入自定义计数事件
        public static void EventEnd(string eventName, string key, string value, bool toHash)
        {
            // The bool follows the three strings, as in the matching EventBegin overload.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "EventEnd",
                   new object[] { eventName, key, value , toHash},
                   new System.Type[] { typeof(string), typeof(string), typeof(string), typeof(bool) }
                   );
        }


        //[时长事件]录入自定义计时事件
        public static void EventDuration(String eventName, int milliseconds)
        {
            // milliseconds is an int, so durations above int.MaxValue ms, about 24.8 days, do not
            // fit. A long variable has no implicit conversion to int, so it does not compile here.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "EventDuration",
                   new object[] { eventName, milliseconds },
                   new System.Type[] { typeof(string), typeof(int) }
                   );
        }

        //[时长事件]录入自定义计时事件
        public static void EventDuration(String eventName, int milliseconds, bool toHash)
        {
            // EventDuration("x", 500, true) binds here, while EventDuration("x", "lbl", 500) binds
            // to the label form. The type of the second argument decides.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "EventDuration",
                   new object[] { eventName, milliseconds ,toHash },
                   new System.Type[] { typeof(string), typeof(int), typeof(bool) }
                   );
        }

        //[时长事件]录入自定义计时事件	
        public static void EventDuration(String eventName, String label, int milliseconds)
        {
            // The label comes before milliseconds, so the arrays read {name, label, ms} and
            // {string, string, int}.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "EventDuration",
                   new object[] { eventName,label, milliseconds },
                   new System.Type[] { typeof(string), typeof(string), typeof(int) }
                   );
        }

        //[时长事件]录入自定义计时事件	
        public static void EventDuration(String eventName, String label, int milliseconds, bool toHash)
        {
            // Four entries with toHash last: {string, string, int, bool}.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "EventDuration",
                new object[] { eventName,label, milliseconds , toHash },
                   new System.Type[] { typeof(string), typeof(string), typeof(int), typeof(bool) }
                   );
        }

        //[时长事件]页面埋点-开始	
        public static void PageBegin(String pageName)
        {
            // PageBegin and PageEnd each send only the page name. Nothing here checks that an end
            // follows a begin with the same name.
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "PageBegin",
                   new object[] { pageName },
                   new System.Type[] { typeof(string) }
                   );
        }

        //[时长事件]页面埋点-结束
        public static void PageEnd(String pageName)
        {
            ReflectInvoke(
                   "Assembly-CSharp",
                   "Talmenix.Product.UmengUniApi",
                   "PageEnd",
                   new object[] { pageName },
                   new System.Type[] { typeof(string) }
                   );
        }


    }
}
