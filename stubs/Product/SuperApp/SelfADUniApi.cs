// Stand-in for the super app's self-promotion ads (Talmenix.Product.SuperApp.SelfADUniApi): with no ad data from a
// server there is no ad (not available, default output), the app was not launched from another app, and the
// modules added are kept.
using System.Collections.Generic;
using Talmenix.Uno.UniApi.DataConvert;

namespace Talmenix.Product.SuperApp
{
    public static class SelfADUniApi
    {
        public static readonly HashSet<string> Modules = new HashSet<string>();

        public static bool IsAvaliable() { return false; }
        public static SelfADLaunchUniData GetLaunchData() { return new SelfADLaunchUniData(); }
        public static SelfADOutputUniData ShowSelfAD() { ProductCalls.Record("SelfAD.ShowSelfAD"); return new SelfADOutputUniData(); }
        public static void AcceptAD() { ProductCalls.Record("SelfAD.AcceptAD"); }
        public static void RejectAD() { ProductCalls.Record("SelfAD.RejectAD"); }
        public static void AddModule(string name) { ProductCalls.Record("SelfAD.AddModule", name); Modules.Add(name); }
        public static void RemoveModule(string name) { ProductCalls.Record("SelfAD.RemoveModule", name); Modules.Remove(name); }
        public static void RecordPlayTime() { ProductCalls.Record("SelfAD.RecordPlayTime"); }
    }
}
