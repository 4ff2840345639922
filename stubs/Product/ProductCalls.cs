// Stand-in for the native shell's and SDKs' own logs: every call the stand-ins in this folder are asked, in order,
// as "Type.Method(args)", each also written to the Unity log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Talmenix.Product
{
    public static class ProductCalls
    {
        public static readonly List<string> Log = new List<string>();

        internal static void Record(string call, params object[] args)
        {
            var line = call + "(" + string.Join(", ", args.Select(a => a is IDictionary<string, string> d ? "{" + string.Join(", ", d.Select(p => p.Key + "=" + p.Value)) + "}" : a ?? "null")) + ")";
            lock (Log) Log.Add(line);
            Debug.Log("[Product] " + line);
        }
    }
}
