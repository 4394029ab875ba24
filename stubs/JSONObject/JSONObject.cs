// Replacement of the JSONObject library: the JSON tree that the save uses. An object keeps its
// fields as parallel lists (keys[n] names list[n]); an array keeps its items in list. Text that is
// empty or not JSON parses to a null node. Numbers print with the invariant culture, and an
// infinite float (a clear time not yet set) prints as Infinity, which the parser reads back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
    public enum Type
    {
        NULL,
        STRING,
        NUMBER,
        OBJECT,
        ARRAY,
        BOOL
    }

    Type type;
    bool isInteger;

    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public long i;
    public float f;
    public bool b;

    public JSONObject(Type type)
    {
        this.type = type;
        isInteger = type == Type.NUMBER;
    }

    // Parses the text; when it is empty or not JSON, this is a null node.
    public JSONObject(string text)
    {
        type = Type.NULL;
        if (string.IsNullOrWhiteSpace(text)) return;
        JSONObject parsed;
        try
        {
            Parser parser = new Parser(text);
            parsed = parser.ParseDocument();
        }
        catch (FormatException)
        {
            return;
        }
        type = parsed.type;
        isInteger = parsed.isInteger;
        list = parsed.list;
        keys = parsed.keys;
        str = parsed.str;
        i = parsed.i;
        f = parsed.f;
        b = parsed.b;
    }

    public bool IsNull
    {
        get { return type == Type.NULL; }
    }

    public int Count
    {
        get { return list.Count; }
    }

    public JSONObject this[int index]
    {
        get { return list[index]; }
    }

    // ---- values ----

    static JSONObject Text(string value)
    {
        if (value == null) return new JSONObject(Type.NULL);
        return new JSONObject(Type.STRING) { str = value };
    }

    static JSONObject Integer(long value)
    {
        return new JSONObject(Type.NUMBER) { i = value, f = value };
    }

    static JSONObject Real(double value)
    {
        JSONObject node = new JSONObject(Type.NUMBER) { f = (float)value, isInteger = false };
        if (value >= long.MaxValue) node.i = long.MaxValue;
        else node.i = (long)value;
        return node;
    }

    static JSONObject Boolean(bool value)
    {
        return new JSONObject(Type.BOOL) { b = value };
    }

    // ---- object fields ----

    int IndexOf(string name)
    {
        if (type != Type.OBJECT) return -1;
        return keys.IndexOf(name);
    }

    public bool HasField(string name)
    {
        return IndexOf(name) >= 0;
    }

    // The first field of that name, or null.
    public JSONObject GetField(string name)
    {
        int index = IndexOf(name);
        return index >= 0 ? list[index] : null;
    }

    // Appends a field; a node that is not an object becomes an empty object first.
    public void AddField(string name, JSONObject value)
    {
        if (type != Type.OBJECT)
        {
            Become(Type.OBJECT);
        }
        keys.Add(name);
        list.Add(value ?? new JSONObject(Type.NULL));
    }

    public void AddField(string name, string value)
    {
        AddField(name, Text(value));
    }

    public void AddField(string name, int value)
    {
        AddField(name, Integer(value));
    }

    public void AddField(string name, float value)
    {
        AddField(name, Real(value));
    }

    public void AddField(string name, bool value)
    {
        AddField(name, Boolean(value));
    }

    // Replaces the field's value, or adds the field when there is none.
    public void SetField(string name, JSONObject value)
    {
        int index = IndexOf(name);
        if (index >= 0) list[index] = value ?? new JSONObject(Type.NULL);
        else AddField(name, value);
    }

    public void SetField(string name, int value)
    {
        SetField(name, Integer(value));
    }

    // Removes every field of that name.
    public void RemoveField(string name)
    {
        int index;
        while ((index = IndexOf(name)) >= 0)
        {
            keys.RemoveAt(index);
            list.RemoveAt(index);
        }
    }

    // ---- array items ----

    // Appends an item; a node that is not an array becomes an empty array first.
    public void Add(JSONObject value)
    {
        if (type != Type.ARRAY)
        {
            Become(Type.ARRAY);
        }
        list.Add(value ?? new JSONObject(Type.NULL));
    }

    public void Add(string value)
    {
        Add(Text(value));
    }

    void Become(Type newType)
    {
        type = newType;
        isInteger = false;
        list.Clear();
        keys.Clear();
        str = null;
        i = 0;
        f = 0;
        b = false;
    }

    // ---- text ----

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        Write(builder);
        return builder.ToString();
    }

    void Write(StringBuilder builder)
    {
        switch (type)
        {
            case Type.STRING:
                WriteString(builder, str ?? "");
                break;
            case Type.NUMBER:
                builder.Append(NumberText());
                break;
            case Type.BOOL:
                builder.Append(b ? "true" : "false");
                break;
            case Type.OBJECT:
                builder.Append('{');
                for (int n = 0; n < list.Count; n++)
                {
                    if (n > 0) builder.Append(',');
                    WriteString(builder, keys[n] ?? "");
                    builder.Append(':');
                    list[n].Write(builder);
                }
                builder.Append('}');
                break;
            case Type.ARRAY:
                builder.Append('[');
                for (int n = 0; n < list.Count; n++)
                {
                    if (n > 0) builder.Append(',');
                    list[n].Write(builder);
                }
                builder.Append(']');
                break;
            default:
                builder.Append("null");
                break;
        }
    }

    string NumberText()
    {
        if (isInteger) return i.ToString(CultureInfo.InvariantCulture);
        if (float.IsPositiveInfinity(f)) return "Infinity";
        return f.ToString("R", CultureInfo.InvariantCulture);
    }

    static void WriteString(StringBuilder builder, string value)
    {
        builder.Append('"');
        foreach (char c in value)
        {
            switch (c)
            {
                case '"': builder.Append("\\\""); break;
                case '\\': builder.Append("\\\\"); break;
                case '\n': builder.Append("\\n"); break;
                case '\r': builder.Append("\\r"); break;
                case '\t': builder.Append("\\t"); break;
                case '\b': builder.Append("\\b"); break;
                case '\f': builder.Append("\\f"); break;
                default:
                    if (c < ' ') builder.Append("\\u").Append(((int)c).ToString("x4"));
                    else builder.Append(c);
                    break;
            }
        }
        builder.Append('"');
    }

    // A plain recursive reader of JSON, plus the bare word Infinity. Any error throws
    // FormatException.
    class Parser
    {
        readonly string text;
        int pos;

        public Parser(string text)
        {
            this.text = text;
        }

        public JSONObject ParseDocument()
        {
            JSONObject value = ParseValue();
            SkipSpace();
            if (pos != text.Length) throw Error();
            return value;
        }

        FormatException Error()
        {
            return new FormatException("Not JSON at " + pos);
        }

        void SkipSpace()
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++;
        }

        bool TakeWord(string word)
        {
            if (string.CompareOrdinal(text, pos, word, 0, word.Length) != 0) return false;
            pos += word.Length;
            return true;
        }

        void Expect(char c)
        {
            SkipSpace();
            if (pos >= text.Length || text[pos] != c) throw Error();
            pos++;
        }

        JSONObject ParseValue()
        {
            SkipSpace();
            if (pos >= text.Length) throw Error();
            char c = text[pos];
            if (c == '{') return ParseObject();
            if (c == '[') return ParseArray();
            if (c == '"') return Text(ParseString());
            if (TakeWord("true")) return Boolean(true);
            if (TakeWord("false")) return Boolean(false);
            if (TakeWord("null")) return new JSONObject(Type.NULL);
            if (TakeWord("Infinity")) return Real(double.PositiveInfinity);
            return ParseNumber();
        }

        JSONObject ParseObject()
        {
            JSONObject node = new JSONObject(Type.OBJECT);
            pos++;
            SkipSpace();
            if (pos < text.Length && text[pos] == '}')
            {
                pos++;
                return node;
            }
            while (true)
            {
                SkipSpace();
                if (pos >= text.Length || text[pos] != '"') throw Error();
                string key = ParseString();
                Expect(':');
                node.keys.Add(key);
                node.list.Add(ParseValue());
                SkipSpace();
                if (pos < text.Length && text[pos] == ',')
                {
                    pos++;
                    continue;
                }
                Expect('}');
                return node;
            }
        }

        JSONObject ParseArray()
        {
            JSONObject node = new JSONObject(Type.ARRAY);
            pos++;
            SkipSpace();
            if (pos < text.Length && text[pos] == ']')
            {
                pos++;
                return node;
            }
            while (true)
            {
                node.list.Add(ParseValue());
                SkipSpace();
                if (pos < text.Length && text[pos] == ',')
                {
                    pos++;
                    continue;
                }
                Expect(']');
                return node;
            }
        }

        string ParseString()
        {
            StringBuilder builder = new StringBuilder();
            pos++;
            while (true)
            {
                if (pos >= text.Length) throw Error();
                char c = text[pos++];
                if (c == '"') return builder.ToString();
                if (c != '\\')
                {
                    builder.Append(c);
                    continue;
                }
                if (pos >= text.Length) throw Error();
                char e = text[pos++];
                switch (e)
                {
                    case '"': builder.Append('"'); break;
                    case '\\': builder.Append('\\'); break;
                    case '/': builder.Append('/'); break;
                    case 'b': builder.Append('\b'); break;
                    case 'f': builder.Append('\f'); break;
                    case 'n': builder.Append('\n'); break;
                    case 'r': builder.Append('\r'); break;
                    case 't': builder.Append('\t'); break;
                    case 'u':
                        int code;
                        if (pos + 4 > text.Length || !int.TryParse(text.Substring(pos, 4), NumberStyles.AllowHexSpecifier,
                            CultureInfo.InvariantCulture, out code)) throw Error();
                        builder.Append((char)code);
                        pos += 4;
                        break;
                    default: throw Error();
                }
            }
        }

        JSONObject ParseNumber()
        {
            int start = pos;
            bool real = false;
            while (pos < text.Length)
            {
                char c = text[pos];
                if (c == '.' || c == 'e' || c == 'E') real = true;
                else if (!((c >= '0' && c <= '9') || c == '-' || c == '+')) break;
                pos++;
            }
            string number = text.Substring(start, pos - start);
            if (number.Length == 0) throw Error();
            long whole;
            if (!real && long.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole))
            {
                return Integer(whole);
            }
            double value;
            if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) throw Error();
            return Real(value);
        }
    }
}
