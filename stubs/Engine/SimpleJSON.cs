// Stand-in for SimpleJSON: a JSON tree with string and int indexers, Value, AsInt, AsBool,
// AsObject, AsArray, Count, Keys and conversions from and to strings, ints and bools. A missing
// key reads as null, and assigning through it creates it. System.Text.Json does the parsing.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    /// <summary>
    /// Builds a node tree from System.Text.Json's parse, and keeps every number as a double. A
    /// missing key or blank input reads as a JSONLazyCreator, which compares equal to null. It
    /// turns into a real node when a value is assigned through it, so setting n["a"]["b"] = 1 on a
    /// missing "a" stores an object under "a" and then sets "b". AsInt truncates a parsed double,
    /// so "2.9" gives 2 and text that is not a number gives 0. AsBool is true only for the exact
    /// text "true".
    /// </summary>
    public abstract class JSONNode
    {
        public virtual JSONNode this[string key] { get => new JSONLazyCreator(this, key); set { } }
        public virtual JSONNode this[int index] => null;
        public virtual string Value { get => ""; set { } }
        public virtual int Count => 0;
        public virtual IEnumerable<JSONNode> Keys => Enumerable.Empty<JSONNode>();
        public JSONObject AsObject => this as JSONObject;
        public JSONArray AsArray => this as JSONArray;

        public virtual int AsInt
        {
            get { double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d); return (int)d; }
            set => Value = value.ToString(CultureInfo.InvariantCulture);
        }

        public virtual bool AsBool
        {
            get => Value == "true";
            set => Value = value ? "true" : "false";
        }

        public static JSONNode Parse(string json) =>
            string.IsNullOrWhiteSpace(json) ? new JSONLazyCreator(null, null) : From(JsonDocument.Parse(json).RootElement);

        static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new JSONObject();
                    foreach (var p in e.EnumerateObject()) o[p.Name] = From(p.Value);
                    return o;
                case JsonValueKind.Array:
                    var a = new JSONArray();
                    a.list.AddRange(e.EnumerateArray().Select(From));
                    return a;
                case JsonValueKind.String: return new JSONString(e.GetString());
                case JsonValueKind.Number: return new JSONNumber(e.GetDouble());
                case JsonValueKind.True: return new JSONBool(true);
                case JsonValueKind.False: return new JSONBool(false);
                default: return new JSONNull();
            }
        }

        internal static string Quote(string s) =>
            JsonSerializer.Serialize(s, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });

        static bool IsNull(object o) => o is null || o is JSONLazyCreator || o is JSONNull;
        public static bool operator ==(JSONNode a, object b) => ReferenceEquals(a, b) || IsNull(a) && IsNull(b);
        public static bool operator !=(JSONNode a, object b) => !(a == b);
        public static implicit operator JSONNode(string s) => new JSONString(s);
        public static implicit operator JSONNode(int i) => new JSONNumber(i);
        public static implicit operator JSONNode(bool b) => new JSONBool(b);
        public static implicit operator string(JSONNode n) => n == null ? null : n.Value;
    }

    public class JSONObject : JSONNode
    {
        Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get => items.TryGetValue(key, out var v) ? v : new JSONLazyCreator(this, key);
            set => items[key] = value;
        }

        public override int Count => items.Count;
        public override IEnumerable<JSONNode> Keys => items.Keys.Select(k => (JSONNode)k).ToList();
        public override string ToString() => "{" + string.Join(",", items.Select(p => Quote(p.Key) + ":" + p.Value.ToString())) + "}";
    }

    public class JSONArray : JSONNode
    {
        internal List<JSONNode> list = new List<JSONNode>();
        public override JSONNode this[int index] => list[index];
        public override int Count => list.Count;
        public override string ToString() => "[" + string.Join(",", list) + "]";
    }

    public class JSONString : JSONNode
    {
        string value;
        public JSONString(string value) { this.value = value; }
        public override string Value { get => value; set => this.value = value; }
        public override string ToString() => Quote(value);
    }

    public class JSONNumber : JSONNode
    {
        double value;
        public JSONNumber(double value) { this.value = value; }
        public override string Value
        {
            get => value.ToString(CultureInfo.InvariantCulture);
            set => double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out this.value);
        }
        public override string ToString() => Value;
    }

    public class JSONBool : JSONNode
    {
        bool value;
        public JSONBool(bool value) { this.value = value; }
        public override string Value { get => value ? "true" : "false"; set => this.value = value == "true"; }
        public override string ToString() => Value;
    }

    public class JSONNull : JSONNode
    {
        public override string ToString() => "null";
    }

    /// <summary>What a missing key reads as: null, until something is assigned through it.</summary>
    class JSONLazyCreator : JSONNode
    {
        JSONNode owner, made;
        string key;

        public JSONLazyCreator(JSONNode owner, string key) { this.owner = owner; this.key = key; }

        JSONNode Make(JSONNode node)
        {
            owner[key] = node;
            return made = node;
        }

        public override JSONNode this[string k]
        {
            get => made is null ? new JSONLazyCreator(this, k) : made[k];
            set => (made ?? Make(new JSONObject()))[k] = value;
        }

        public override string Value { get => ""; set => Make(new JSONString(value)); }
        public override int AsInt { get => 0; set => Make(new JSONNumber(value)); }
        public override bool AsBool { get => false; set => Make(new JSONBool(value)); }
        public override string ToString() => "";
    }
}
