// Stand-in for SimpleJSON (global namespace, as its callers use it without a using): JSONNode.Parse hands
// the text to System.Text.Json and wraps the result in nodes read by key, by index and as text.
// Text that is not JSON gives null; a missing key or index gives an empty node that compares equal to null.
using System.Collections.Generic;
using System.Text.Json;

public class JSONNode
{
    public virtual JSONNode this[string key] => new JSONNull();
    public virtual JSONNode this[int index] => new JSONNull();
    public virtual string Value => "";
    public virtual int Count => 0;
    public virtual JSONArray AsArray => this as JSONArray;

    public static JSONNode Parse(string text)
    {
        if (string.IsNullOrWhiteSpace(text)) return null;
        try { using (var doc = JsonDocument.Parse(text)) return From(doc.RootElement); }
        catch (JsonException) { return null; }
    }

    static JSONNode From(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var o = new JSONObject();
                foreach (var p in e.EnumerateObject()) o.items[p.Name] = From(p.Value);
                return o;
            case JsonValueKind.Array:
                var a = new JSONArray();
                foreach (var i in e.EnumerateArray()) a.items.Add(From(i));
                return a;
            case JsonValueKind.String: return new JSONString(e.GetString());
            case JsonValueKind.Null: return new JSONNull();
            default: return new JSONString(e.GetRawText());
        }
    }

    public static bool operator ==(JSONNode a, object b) =>
        b == null ? a is null || a is JSONNull : ReferenceEquals(a, b);
    public static bool operator !=(JSONNode a, object b) => !(a == b);
    public override bool Equals(object obj) => this == obj;
    public override int GetHashCode() => base.GetHashCode();
}

public class JSONArray : JSONNode
{
    internal readonly List<JSONNode> items = new List<JSONNode>();
    public override JSONNode this[int index] => index >= 0 && index < items.Count ? items[index] : new JSONNull();
    public override int Count => items.Count;
}

public class JSONObject : JSONNode
{
    internal readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();
    public override JSONNode this[string key] => items.TryGetValue(key, out var n) ? n : new JSONNull();
    public override int Count => items.Count;
}

public class JSONString : JSONNode
{
    readonly string value;
    public JSONString(string value) { this.value = value; }
    public override string Value => value;
}

// A JSON null or a missing entry: equal to null; read as an array it is an empty one.
public class JSONNull : JSONNode
{
    public override JSONArray AsArray => new JSONArray();
}
