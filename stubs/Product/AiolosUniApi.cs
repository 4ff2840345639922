// Stand-in for the Aiolos analytics SDK bridge (Talmenix.Product.AiolosUniApi): records each event, view and
// track; an event begun stays open until EventEnd with its name.
using System.Collections.Generic;

namespace Talmenix.Product
{
    public static class AiolosUniApi
    {
        public static readonly HashSet<string> OpenEvents = new HashSet<string>();

        public static void Event(string par0) { ProductCalls.Record("Aiolos.Event", par0); }
        public static void Event(string par0, string par1) { ProductCalls.Record("Aiolos.Event", par0, par1); }
        public static void Event(string par0, string par1, string par2) { ProductCalls.Record("Aiolos.Event", par0, par1, par2); }
        public static void Event(string par0, string par1, string par2, string par3) { ProductCalls.Record("Aiolos.Event", par0, par1, par2, par3); }
        static void Begin(params string[] a) { ProductCalls.Record("Aiolos.EventBegin", a); OpenEvents.Add(a[0]); }
        public static void EventBegin(string par0) { Begin(par0); }
        public static void EventBegin(string par0, string par1) { Begin(par0, par1); }
        public static void EventBegin(string par0, string par1, string par2) { Begin(par0, par1, par2); }
        public static void EventEnd(string par0) { ProductCalls.Record("Aiolos.EventEnd", par0); OpenEvents.Remove(par0); }
        public static void ActivateView(string sceneName) { ProductCalls.Record("Aiolos.ActivateView", sceneName); }
        public static void ActivateView(string sceneName, string elemName) { ProductCalls.Record("Aiolos.ActivateView", sceneName, elemName); }
        public static void TrackMap(string par0, string key, string value) { ProductCalls.Record("Aiolos.TrackMap", par0, key, value); }
        public static void TrackMap(string par0, string par1, string key, string value) { ProductCalls.Record("Aiolos.TrackMap", par0, par1, key, value); }
        public static void Track(string par0, string par1) { ProductCalls.Record("Aiolos.Track", par0, par1); }
        public static void Track(string par0, string par1, string par2) { ProductCalls.Record("Aiolos.Track", par0, par1, par2); }
    }
}
