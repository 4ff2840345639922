// Stand-in helper (no Unity counterpart): where the stand-in's HTTP may go. The environment variable
// UNITY_STANDIN_HOSTS maps host names to a local address, e.g. "*.example=127.0.0.1:5071,cdn.foo.com=127.0.0.1:5071"
// ("*" matches any host, "*.x" any host ending in ".x"); a mapped URL is sent as plain http to that address.
// A host that is neither mapped nor loopback is never contacted. System.Net's WebRequest.Create (HttpWebRequest, which
// game code calls directly) follows the same map: the stand-in registers for http:// and https:// when it loads.
using System;
using System.Net;
namespace UnityEngine.StandIn
{
    public static class Http
    {
        public const string HostsVariable = "UNITY_STANDIN_HOSTS";

        // The URL to send for `uri`, or null when it may not be contacted.
        public static Uri Map(Uri uri)
        {
            string host = uri.Host;
            foreach (var entry in (Environment.GetEnvironmentVariable(HostsVariable) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                int eq = entry.IndexOf('=');
                if (eq <= 0) continue;
                string pattern = entry.Substring(0, eq).Trim(), target = entry.Substring(eq + 1).Trim();
                bool match = pattern == "*" || string.Equals(pattern, host, StringComparison.OrdinalIgnoreCase)
                    || pattern.StartsWith("*.") && host.EndsWith(pattern.Substring(1), StringComparison.OrdinalIgnoreCase);
                if (!match) continue;
                int colon = target.LastIndexOf(':');
                bool hasPort = colon > 0 && !target.EndsWith("]");
                return new UriBuilder(uri) { Scheme = "http", Host = hasPort ? target.Substring(0, colon) : target, Port = hasPort ? int.Parse(target.Substring(colon + 1)) : 80 }.Uri;
            }
            return uri.IsLoopback ? uri : null;
        }

#pragma warning disable CA2255 // a library's module initializer: wanted here, the engine stand-in routes its HTTP
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RouteWebRequests()
        {
            var creator = new WebRequestCreator();
            WebRequest.RegisterPrefix("http://", creator);
            WebRequest.RegisterPrefix("https://", creator);
        }

        sealed class WebRequestCreator : IWebRequestCreate
        {
            public WebRequest Create(Uri uri) =>
                WebRequest.CreateHttp(Map(uri) ?? throw new WebException("Cannot connect to destination host", WebExceptionStatus.ConnectFailure));
        }
    }
}
