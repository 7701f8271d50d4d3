// Stand-in for the SimpleJSON library: a real JSON parser and writer over a tree of dynamic nodes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    /// <summary>Any JSON value. Reading a missing key or index gives a node that reads as null/0/""/false
    /// and, once written to (indexer, Add, AsArray, AsObject), turns into a container inside its parent.</summary>
    public abstract partial class JSONNode
    {
        internal static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public virtual JSONNode this[int index] { get { return null; } set { } }
        public virtual JSONNode this[string key] { get { return null; } set { } }
        public virtual string Value { get { return ""; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual bool IsNumber { get { return false; } }
        public virtual bool IsString { get { return false; } }
        public virtual bool IsBoolean { get { return false; } }
        public virtual bool IsArray { get { return false; } }
        internal bool IsLeaf { get { return IsNumber || IsString || IsBoolean; } }

        public virtual void Add(string key, JSONNode item) { }
        public virtual void Add(JSONNode item) { Add(null, item); }
        public virtual void RemoveAll() { }

        /// <summary>
        /// Of SimpleJSON's typed accessors only AsDouble, AsFloat, AsInt and AsArray exist in this
        /// stub; the library's AsBool, AsLong and AsObject, and its Keys and Children enumerations,
        /// have no counterpart here.
        /// </summary>
        public virtual double AsDouble
        {
            get { double v; return double.TryParse(Value, NumberStyles.Float, Inv, out v) ? v : 0.0; }
            set { Value = JSONNumber.Format(value); }
        }
        public virtual float AsFloat { get { return (float)AsDouble; } set { AsDouble = JSONNumber.FromFloat(value); } }
        public virtual int AsInt { get { return (int)AsDouble; } set { AsDouble = value; } }
        public virtual JSONArray AsArray { get { return this as JSONArray; } }

        public override string ToString() { var sb = new StringBuilder(); Write(sb, 0, 0); return sb.ToString(); }
        /// <summary>Pretty form: each member on its own line, indented by indent spaces per level.</summary>
        public string ToString(int indent) { var sb = new StringBuilder(); Write(sb, Math.Max(indent, 0), 0); return sb.ToString(); }
        internal abstract void Write(StringBuilder sb, int indent, int level);

        internal static void NewLine(StringBuilder sb, int indent, int level)
        {
            if (indent > 0) sb.Append('\n').Append(' ', indent * level);
        }

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        public static implicit operator JSONNode(string s) { return s == null ? (JSONNode)new JSONNull() : new JSONString(s); }
        public static implicit operator JSONNode(float n) { return new JSONNumber(JSONNumber.FromFloat(n)); }
        public static implicit operator JSONNode(int n) { return new JSONNumber(n); }
        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
        public static implicit operator float(JSONNode d) { return d == null ? 0f : d.AsFloat; }
        public static implicit operator int(JSONNode d) { return d == null ? 0 : d.AsInt; }

        static bool NullLike(object o) { return o is null || o is JSONNull || o is JSONLazyCreator; }

        /// <summary>Null, JSONNull and a missing entry all equal null. Strings, numbers and bools compare by
        /// value; containers by reference.</summary>
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            bool an = NullLike(a), bn = NullLike(b);
            if (an || bn) return an && bn;
            return a.Equals(b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            if (!IsLeaf || obj == null) return false;
            if (obj is JSONNode n) return n.IsLeaf && (IsNumber && n.IsNumber ? AsDouble == n.AsDouble : Value == n.Value);
            if (obj is string) return Value == (string)obj;
            if (obj is bool) return (IsBoolean || IsString) && Value == ((bool)obj ? "true" : "false");
            if (obj is IConvertible)
            {
                double v;
                return double.TryParse(Value, NumberStyles.Float, Inv, out v) && v == Convert.ToDouble(obj, Inv);
            }
            return false;
        }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public static class JSON
    {
        public static JSONNode Parse(string json) { return JSONParser.Parse(json); }
    }

    public class JSONObject : JSONNode
    {
        readonly Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();
        readonly List<string> order = new List<string>();

        public override int Count { get { return order.Count; } }

        public override JSONNode this[string key]
        {
            get { JSONNode n; return dict.TryGetValue(key, out n) ? n : new JSONLazyCreator(this, key); }
            set { Add(key, value); }
        }

        /// <summary>Sets key (replacing in place if present); a null key makes a fresh unique one.</summary>
        public override void Add(string key, JSONNode item)
        {
            if (key == null) key = Guid.NewGuid().ToString();
            if (!dict.ContainsKey(key)) order.Add(key);
            dict[key] = item ?? new JSONNull();
        }
        public override void RemoveAll() { dict.Clear(); order.Clear(); }

        internal override void Write(StringBuilder sb, int indent, int level)
        {
            if (order.Count == 0) { sb.Append("{}"); return; }
            sb.Append('{');
            for (int i = 0; i < order.Count; i++)
            {
                if (i > 0) sb.Append(',');
                NewLine(sb, indent, level + 1);
                WriteString(sb, order[i]);
                sb.Append(indent > 0 ? ": " : ":");
                dict[order[i]].Write(sb, indent, level + 1);
            }
            NewLine(sb, indent, level);
            sb.Append('}');
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> list = new List<JSONNode>();

        public override bool IsArray { get { return true; } }
        public override int Count { get { return list.Count; } }

        public override JSONNode this[int index]
        {
            get { return index < 0 || index >= list.Count ? new JSONLazyCreator(this, null) : list[index]; }
            set { if (index < 0 || index >= list.Count) Add(value); else list[index] = value ?? new JSONNull(); }
        }
        public override JSONNode this[string key]
        {
            get { return new JSONLazyCreator(this, null); }
            set { Add(value); }
        }
        public override void Add(string key, JSONNode item) { list.Add(item ?? new JSONNull()); }
        public override void RemoveAll() { list.Clear(); }

        internal override void Write(StringBuilder sb, int indent, int level)
        {
            if (list.Count == 0) { sb.Append("[]"); return; }
            sb.Append('[');
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0) sb.Append(',');
                NewLine(sb, indent, level + 1);
                list[i].Write(sb, indent, level + 1);
            }
            NewLine(sb, indent, level);
            sb.Append(']');
        }
    }

    public class JSONString : JSONNode
    {
        string data;
        public JSONString(string data) { this.data = data ?? ""; }
        public override bool IsString { get { return true; } }
        public override string Value { get { return data; } set { data = value ?? ""; } }
        internal override void Write(StringBuilder sb, int indent, int level) { WriteString(sb, data); }
    }

    public class JSONNumber : JSONNode
    {
        double data;
        public JSONNumber(double data) { this.data = data; }
        public override bool IsNumber { get { return true; } }
        public override string Value
        {
            get { return Format(data); }
            set { double v; if (double.TryParse(value, NumberStyles.Float, Inv, out v)) data = v; }
        }
        public override double AsDouble { get { return data; } set { data = value; } }

        /// <summary>Shortest text that reads back to the same double.</summary>
        internal static string Format(double d) { return d.ToString("R", Inv); }
        /// <summary>The double nearest to the float's shortest decimal form, so 0.1f is written 0.1.</summary>
        internal static double FromFloat(float f)
        {
            if (float.IsNaN(f) || float.IsInfinity(f)) return f;
            double d = double.Parse(f.ToString("R", Inv), Inv);
            return (float)d == f ? d : double.Parse(f.ToString("G9", Inv), Inv);
        }

        internal override void Write(StringBuilder sb, int indent, int level)
        {
            // JSON has no NaN or infinity; they are kept as strings that AsDouble parses back.
            if (double.IsNaN(data) || double.IsInfinity(data)) WriteString(sb, Value); else sb.Append(Value);
        }
    }

    public class JSONBool : JSONNode
    {
        bool data;
        public JSONBool(bool data) { this.data = data; }
        public override bool IsBoolean { get { return true; } }
        public override string Value { get { return data ? "true" : "false"; } set { bool v; if (bool.TryParse(value, out v)) data = v; } }
        public override double AsDouble { get { return data ? 1 : 0; } set { data = value != 0; } }
        internal override void Write(StringBuilder sb, int indent, int level) { sb.Append(Value); }
    }

    public class JSONNull : JSONNode
    {
        internal override void Write(StringBuilder sb, int indent, int level) { sb.Append("null"); }
    }

    /// <summary>What a missing key or index reads as: null to ==, "" / 0 / false to the As* getters.
    /// Writing through it puts a new container (or value) into the parent under the key.</summary>
    internal class JSONLazyCreator : JSONNode
    {
        JSONNode node, made;
        readonly string key;

        public JSONLazyCreator(JSONNode parent, string key) { node = parent; this.key = key; }

        /// <summary>Puts value into the parent once; later writes of the same kind go to that value.</summary>
        T Set<T>(T value) where T : JSONNode
        {
            if (made is T t) return t;
            if (node is object) { if (key == null) node.Add(value); else node.Add(key, value); }
            node = null;
            made = value;
            return value;
        }

        public override JSONNode this[int index] { get { return new JSONLazyCreator(this, null); } set { Set(new JSONArray()).Add(value); } }
        public override JSONNode this[string key] { get { return new JSONLazyCreator(this, key); } set { Set(new JSONObject()).Add(key, value); } }
        public override void Add(JSONNode item) { Set(new JSONArray()).Add(item); }
        public override void Add(string key, JSONNode item) { Set(new JSONObject()).Add(key, item); }
        public override JSONArray AsArray { get { return Set(new JSONArray()); } }
        public override double AsDouble { get { return 0.0; } set { Set(new JSONNumber(0)).AsDouble = value; } }
        public override float AsFloat { get { return 0f; } set { Set(new JSONNumber(0)).AsDouble = JSONNumber.FromFloat(value); } }
        public override int AsInt { get { return 0; } set { Set(new JSONNumber(0)).AsDouble = value; } }
        public override string Value { get { return ""; } set { Set(new JSONString("")).Value = value; } }
        internal override void Write(StringBuilder sb, int indent, int level) { }
    }

    /// <summary>Recursive-descent reader of RFC 8259 JSON; throws FormatException on bad input.</summary>
    internal class JSONParser
    {
        readonly string s;
        int p;

        JSONParser(string s) { this.s = s; }

        /// <summary>
        /// A strict reader, unlike SimpleJSON's own parser, which is lenient and turns unquoted
        /// tokens into values: here anything outside standard JSON throws FormatException, and null
        /// or blank input gives null.
        /// </summary>
        public static JSONNode Parse(string json)
        {
            if (json == null || json.Trim().Length == 0) return null;
            var parser = new JSONParser(json);
            var node = parser.ReadValue();
            parser.SkipWs();
            if (parser.p < json.Length) throw parser.Fail("unexpected text after the value");
            return node;
        }

        FormatException Fail(string what) { return new FormatException("JSON parse error at " + p + ": " + what); }

        void SkipWs() { while (p < s.Length && (s[p] == ' ' || s[p] == '\t' || s[p] == '\n' || s[p] == '\r' || s[p] == '\uFEFF')) p++; }

        void Expect(char c)
        {
            SkipWs();
            if (p >= s.Length || s[p] != c) throw Fail("expected '" + c + "'");
            p++;
        }

        bool Peek(char c) { SkipWs(); return p < s.Length && s[p] == c; }

        JSONNode ReadValue()
        {
            SkipWs();
            if (p >= s.Length) throw Fail("unexpected end");
            char c = s[p];
            if (c == '{')
            {
                var o = new JSONObject();
                p++;
                if (Peek('}')) { p++; return o; }
                do
                {
                    SkipWs();
                    if (p >= s.Length || s[p] != '"') throw Fail("expected a key");
                    string k = ReadString();
                    Expect(':');
                    o.Add(k, ReadValue());
                    SkipWs();
                } while (p < s.Length && s[p] == ',' && ++p > 0);
                Expect('}');
                return o;
            }
            if (c == '[')
            {
                var a = new JSONArray();
                p++;
                if (Peek(']')) { p++; return a; }
                do { a.Add(ReadValue()); SkipWs(); } while (p < s.Length && s[p] == ',' && ++p > 0);
                Expect(']');
                return a;
            }
            if (c == '"') return new JSONString(ReadString());
            if (Word("true")) return new JSONBool(true);
            if (Word("false")) return new JSONBool(false);
            if (Word("null")) return new JSONNull();
            return ReadNumber();
        }

        bool Word(string w)
        {
            if (string.CompareOrdinal(s, p, w, 0, w.Length) != 0) return false;
            p += w.Length;
            return true;
        }

        JSONNode ReadNumber()
        {
            int start = p;
            if (p < s.Length && s[p] == '-') p++;
            while (p < s.Length && (char.IsDigit(s[p]) || s[p] == '.' || s[p] == 'e' || s[p] == 'E' || s[p] == '+' || s[p] == '-')) p++;
            double d;
            if (p == start || !double.TryParse(s.Substring(start, p - start), NumberStyles.Float, JSONNode.Inv, out d))
            {
                p = start;
                throw Fail("bad value");
            }
            return new JSONNumber(d);
        }

        string ReadString()
        {
            p++; // opening quote
            var sb = new StringBuilder();
            while (true)
            {
                if (p >= s.Length) throw Fail("unterminated string");
                char c = s[p++];
                if (c == '"') return sb.ToString();
                if (c != '\\') { sb.Append(c); continue; }
                if (p >= s.Length) throw Fail("unterminated escape");
                char e = s[p++];
                switch (e)
                {
                    case '"': case '\\': case '/': sb.Append(e); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        int code;
                        if (p + 4 > s.Length || !int.TryParse(s.Substring(p, 4), NumberStyles.AllowHexSpecifier, JSONNode.Inv, out code))
                            throw Fail("bad \\u escape");
                        sb.Append((char)code);
                        p += 4;
                        break;
                    default: throw Fail("bad escape \\" + e);
                }
            }
        }
    }
}
