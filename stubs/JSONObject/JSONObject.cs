// Stand-in for the asset-store JSONObject class (Defective Studios): parses JSON text into a tree of JSONObjects
// (objects, arrays, strings with escapes, numbers, bools, null) and prints it back with ToString().
// Malformed text gives a NULL object, as the real class does. Levels deeper than maxDepth (when >= 0) are
// kept as raw text (BAKED) if storeExcessLevels, else dropped (NULL).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL, BAKED }

    public Type type = Type.NULL;
    public List<JSONObject> list;
    public List<string> keys;
    public string str;
    public float n;
    public bool b;

    JSONObject() { }

    public JSONObject(string str) : this(str, -2, false, false) { }

    public JSONObject(string str, int maxDepth, bool storeExcessLevels, bool strict)
    {
        if (string.IsNullOrEmpty(str)) return;
        try
        {
            var p = new Parser(str, maxDepth, storeExcessLevels);
            JSONObject parsed = p.Value(0);
            p.SkipSpace();
            if (p.pos != str.Length) throw new FormatException("Text after the JSON value");
            CopyFrom(parsed);
        }
        catch (FormatException) { type = Type.NULL; }
    }

    void CopyFrom(JSONObject o) { type = o.type; list = o.list; keys = o.keys; str = o.str; n = o.n; b = o.b; }

    public bool HasField(string name) { return keys != null && keys.Contains(name); }

    public JSONObject GetField(string name)
    {
        if (type != Type.OBJECT) return null;
        int i = keys.IndexOf(name);
        return i >= 0 ? list[i] : null;
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        Print(sb);
        return sb.ToString();
    }

    void Print(StringBuilder sb)
    {
        switch (type)
        {
            case Type.STRING: Quote(sb, str); break;
            case Type.NUMBER: sb.Append(n.ToString("R", CultureInfo.InvariantCulture)); break;
            case Type.BOOL: sb.Append(b ? "true" : "false"); break;
            case Type.BAKED: sb.Append(str); break;
            case Type.ARRAY:
            case Type.OBJECT:
                sb.Append(type == Type.OBJECT ? '{' : '[');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    if (type == Type.OBJECT) { Quote(sb, keys[i]); sb.Append(':'); }
                    list[i].Print(sb);
                }
                sb.Append(type == Type.OBJECT ? '}' : ']');
                break;
            default: sb.Append("null"); break;
        }
    }

    static void Quote(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (char c in s)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                case '\b': sb.Append("\\b"); break;
                case '\f': sb.Append("\\f"); break;
                default:
                    if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                    break;
            }
        }
        sb.Append('"');
    }

    class Parser
    {
        readonly string s;
        readonly int maxDepth;
        readonly bool storeExcess;
        public int pos;

        public Parser(string s, int maxDepth, bool storeExcess) { this.s = s; this.maxDepth = maxDepth; this.storeExcess = storeExcess; }

        public void SkipSpace() { while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++; }

        char Peek() { SkipSpace(); if (pos >= s.Length) throw new FormatException("Unexpected end"); return s[pos]; }

        void Expect(char c) { if (Peek() != c) throw new FormatException("Expected " + c + " at " + pos); pos++; }

        bool Word(string w)
        {
            if (string.CompareOrdinal(s, pos, w, 0, w.Length) != 0) return false;
            pos += w.Length;
            return true;
        }

        public JSONObject Value(int depth)
        {
            char c = Peek();
            int start = pos;
            var o = new JSONObject();
            if (c == '{' || c == '[')
            {
                char close = c == '{' ? '}' : ']';
                o.type = c == '{' ? Type.OBJECT : Type.ARRAY;
                o.list = new List<JSONObject>();
                if (o.type == Type.OBJECT) o.keys = new List<string>();
                pos++;
                if (Peek() == close) pos++;
                else
                {
                    while (true)
                    {
                        if (o.type == Type.OBJECT) { Expect('"'); o.keys.Add(String()); Expect(':'); }
                        o.list.Add(Value(depth + 1));
                        char d = Peek();
                        pos++;
                        if (d == close) break;
                        if (d != ',') throw new FormatException("Expected , or " + close + " at " + (pos - 1));
                    }
                }
                if (maxDepth >= 0 && depth >= maxDepth)
                    return storeExcess ? new JSONObject { type = Type.BAKED, str = s.Substring(start, pos - start) } : new JSONObject();
                return o;
            }
            if (c == '"') { pos++; o.type = Type.STRING; o.str = String(); return o; }
            if (Word("true")) { o.type = Type.BOOL; o.b = true; return o; }
            if (Word("false")) { o.type = Type.BOOL; return o; }
            if (Word("null")) return o;
            while (pos < s.Length && "+-.0123456789eE".IndexOf(s[pos]) >= 0) pos++;
            if (!float.TryParse(s.Substring(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out o.n))
                throw new FormatException("Bad value at " + start);
            o.type = Type.NUMBER;
            return o;
        }

        // Reads a string body after its opening quote, up to and including the closing quote.
        string String()
        {
            var sb = new StringBuilder();
            while (true)
            {
                if (pos >= s.Length) throw new FormatException("Unterminated string");
                char c = s[pos++];
                if (c == '"') return sb.ToString();
                if (c != '\\') { sb.Append(c); continue; }
                if (pos >= s.Length) throw new FormatException("Unterminated string");
                char e = s[pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (pos + 4 > s.Length) throw new FormatException("Bad \\u escape");
                        sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                        pos += 4;
                        break;
                    default: sb.Append(e); break;
                }
            }
        }
    }
}
