using System.Collections.Generic;
using System.Text.Json;

namespace Talmenix.Uno
{
    public static class BBJson
    {
        public static string Serialize(object obj, BBJsonOptions options = null)
        {
            return BBJsonSerializer.Serialize(obj, options);
        }

        /// <summary>
        /// Parses JSON into a BBJsonObject whose Raw holds Dictionary&lt;string, object&gt;,
        /// List&lt;object&gt;, string, long, double, bool or null. Null or empty text gives null;
        /// malformed text throws. The options only shape Serialize, so parsing ignores them.
        /// </summary>
        public static BBJsonObject Deserialize(string json, BBJsonOptions options = null)
        {
            if (string.IsNullOrEmpty(json)) return null;
            using (var doc = JsonDocument.Parse(json))
                return new BBJsonObject(ToRaw(doc.RootElement));
        }

        static object ToRaw(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject()) dict[p.Name] = ToRaw(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var i in e.EnumerateArray()) list.Add(ToRaw(i));
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
