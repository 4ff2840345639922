/*
 * Forwards analytics events, timed begin and end markers, view activations and tracking calls to
 * one target type. Each call is built from an argument array of strings and a type array of the
 * same length, filled with typeof(string). No state is kept between calls, so what ties an
 * EventBegin to its EventEnd is only the strings the caller passes. Every parameter is a string,
 * so C# chooses among same-named overloads by argument count alone, and the type arrays differ
 * only in length. A mistake in argument order therefore compiles, passes the type check and
 * reaches the target with swapped values.
 */
using System;
using UnityEngine;
using static UniApi;
 
public static partial class UNI
{
    /// <summary>
    /// Analytics forwarded to Talmenix.Product.AiolosUniApi in Assembly-CSharp. Every call is gated:
    /// the one- to three-string forms reach the target on Android and iOS, while the four-string
    /// Event, TrackMap and Track reach it only on iOS. Elsewhere events are dropped without error.
    /// </summary>
    public static class Aiolos
    {

        public static void Event(String par0)
        {
            // The two branches build the same call, and the check only decides whether the event
            // is sent at all.
            if (IsPlatform(Platform.Android))
            {
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.AiolosUniApi",
                        "Event",
                        new object[] { par0 },
                        new System.Type[] { typeof(string) }
                        );
            }
            else if(IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.AiolosUniApi", 
                        "Event",
                        new object[] { par0 },
                        new System.Type[] { typeof(string) }
                        );
            }
        }


        /// <summary>
        /// Two strings bind here. The arrays {par0, par1} and {typeof(string), typeof(string)} line
        /// up by position.
        /// </summary>
        public static void Event(string par0, string par1)
        {
            if (IsPlatform(Platform.Android))
            {
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.AiolosUniApi",
                        "Event",
                        new object[] { par0 , par1 },
                        new System.Type[] { typeof(string),typeof(string) }
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.AiolosUniApi", 
                        "Event",
                        new object[] { par0, par1 },
                        new System.Type[] { typeof(string), typeof(string) }
                        );
            }
        }


        /// <summary>
        /// With three strings of one type, swapping par1 and par2 in the argument array would still
        /// match the type array. The order has to be checked by eye against the target.
        /// </summary>
        public static void Event(string par0, string par1, string par2)
        {
            if (IsPlatform(Platform.Android))
            {
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.AiolosUniApi",
                        "Event",
                        new object[] { par0, par1, par2 },
                        new System.Type[] { typeof(string), typeof(string), typeof(string) }
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.AiolosUniApi", 
                        "Event",
                        new object[] { par0, par1, par2 },
                        new System.Type[] { typeof(string), typeof(string), typeof(string) }
                        );
            }
        }


        /// <summary>
        /// EventBegin sends only the name. Nothing in this class records that a begin is open, so
        /// an EventEnd with a different string is not caught here.
        /// </summary>
        public static void EventBegin(string par0)
        {
            if (IsPlatform(Platform.Android))
            {
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.AiolosUniApi",
                        "EventBegin",
                        new object[] { par0 },
                        new System.Type[] { typeof(string) }
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.AiolosUniApi", 
                        "EventBegin",
                        new object[] { par0 },
                        new System.Type[] { typeof(string) }
                        );
            }
        }


        /// <summary>
        /// Same shape as the two-string Event, but under the EventBegin name string, so the target
        /// receives it as a begin marker and not as a single event.
        /// </summary>
        public static void EventBegin(string par0, string par1)
        {
            if (IsPlatform(Platform.Android))
            {
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.AiolosUniApi",
                        "EventBegin",
                        new object[] { par0, par1 },
                        new System.Type[] { typeof(string), typeof(string) }
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.AiolosUniApi", 
                        "EventBegin",
                        new object[] { par0, par1 },
                        new System.Type[] { typeof(string), typeof(string) }
                        );
            }

        }

        /// <summary>
        /// A three-string begin. No three-string EventEnd exists in this class, because EventEnd
        /// takes only one string.
        /// </summary>
        public static void EventBegin(string par0, string par1, string par2)
        {
            if (IsPlatform(Platform.Android))
            {
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.AiolosUniApi",
                        "EventBegin",
                        new object[] { par0, par1, par2 },
                        new System.Type[] { typeof(string), typeof(string), typeof(string) }
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.AiolosUniApi", 
                        "EventBegin",
                        new object[] { par0, par1, par2 },
                        new System.Type[] { typeof(string), typeof(string), typeof(string) }
                        );
            }

        }

        /// <summary>
        /// This single-string end is the only EventEnd here, so any extra strings a begin carried
        /// are not repeated at the end.
        /// </summary>
        public static void EventEnd(string par0)
        {
            if (IsPlatform(Platform.Android))
            {
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.AiolosUniApi",
                        "EventEnd",
                        new object[] { par0 },
                        new System.Type[] { typeof(string) }
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.AiolosUniApi", 
                        "EventEnd",
                        new object[] { par0 },
                        new System.Type[] { typeof(string) }
                        );
            }
        }


        /// <summary>
        /// Sends one scene name. The two-string overload below adds an element name under the same
        /// target method name.
        /// </summary>
        public static void ActivateView(string sceneName)
        {
            if (IsPlatform(Platform.Android))
            {
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.AiolosUniApi",
                        "ActivateView",
                        new object[] { sceneName },
                        new System.Type[] { typeof(string) }
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.AiolosUniApi", 
                        "ActivateView",
                        new object[] { sceneName },
                        new System.Type[] { typeof(string) }
                        );
            }
        }


        /// <summary>
        /// The type array {string, string} is the same as the two-string Event's, so only the
        /// method name string keeps the two apart on the target.
        /// </summary>
        public static void ActivateView(string sceneName, string elemName)
        {
            if (IsPlatform(Platform.Android))
            {
                ReflectInvoke(
                        "Assembly-CSharp",
                        "Talmenix.Product.AiolosUniApi",
                        "ActivateView",
                        new object[] { sceneName, elemName },
                        new System.Type[] { typeof(string), typeof(string) }
                        );
            }
            else if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.AiolosUniApi", 
                        "ActivateView",
                        new object[] { sceneName, elemName },
                        new System.Type[] { typeof(string), typeof(string) }
                        );
            }

        }

        /// <summary>
        /// Four strings bind here instead of to the three-string Event, and that changes where the
        /// event is sent. Event("a","b","c") is sent on Android and iOS, while
        /// Event("a","b","c","d") is sent on iOS only.
        /// </summary>
        public static void Event(String par0, String par1, String par2, String par3)
        {
            // ignore for Android
            if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.AiolosUniApi", 
                        "Event",
                        new object[] { par0,par1,par2,par3 },
                        new System.Type[] { typeof(string), typeof(string), typeof(string), typeof(string) }
                        );
            }
        }

        /// <summary>
        /// The parameters are named key and value, but the argument array carries them as plain
        /// strings after par0, in the order par0, key, value.
        /// </summary>
        public static void TrackMap(string par0, string key, string value)
        {
            // ignore for Android
            if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.AiolosUniApi", 
                        "TrackMap",
                        new object[] { par0,key,value },
                        new System.Type[] { typeof(string), typeof(string), typeof(string) }
                        );
            }
        }

        /// <summary>
        /// Four strings bind here. Compared with the three-argument TrackMap, par1 sits between
        /// par0 and the key, so the key and value are always the last two entries.
        /// </summary>
        public static void TrackMap(string par0, string par1, string key, string value)
        {
            // ignore for Android
            if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.AiolosUniApi", 
                        "TrackMap",
                        new object[] { par0,par1,key,value },
                        new System.Type[] { typeof(string), typeof(string), typeof(string), typeof(string) }
                        );
            }
        }


        /// <summary>
        /// Two strings bind here and three bind to the next overload. Both use the Track method
        /// name and are skipped on every platform but iOS.
        /// </summary>
        public static void Track(string par0, string par1)
        {
            // ignore for Android
            if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.AiolosUniApi", 
                        "Track",
                        new object[] { par0,par1 },
                        new System.Type[] { typeof(string), typeof(string) }
                        );
            }
        }

        /// <summary>
        /// The two-string Track with one more string. The type array grows to three typeof(string)
        /// entries to match.
        /// </summary>
        public static void Track(string par0, string par1, string par2)
        {
            // ignore for Android
            if (IsPlatform(Platform.iOS))
            {
                ReflectInvoke( 
                        "Assembly-CSharp", 
                        "Talmenix.Product.AiolosUniApi", 
                        "Track",
                        new object[] { par0,par1,par2 },
                        new System.Type[] { typeof(string), typeof(string), typeof(string) }
                        );
            }
        }
    }
}
