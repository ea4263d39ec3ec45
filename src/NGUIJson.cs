/*
 * Converts between JSON text and plain objects with a recursive encoder and a recursive-descent
 * parser. The parser passes one shared index and one ok flag through every helper. jsonDecode
 * accepts the result only if ok stayed true and nothing but whitespace follows the value.
 */
using System.Collections;
using System.Globalization;
using System.Text;

/// <summary>
/// JSON for the replay/battle records: objects are Hashtable, arrays ArrayList, numbers long or double.
/// jsonDecode returns null for text that is not JSON.
/// </summary>
public static class NGUIJson
{
    public static string jsonEncode(object value)
    {
        StringBuilder sb = new StringBuilder();
        Encode(value, sb);
        return sb.ToString();
    }

    public static object jsonDecode(string json)
    {
        if (json == null)
            return null;
        int i = 0;
        bool ok = true;
        object value = Parse(json, ref i, ref ok);
        SkipSpace(json, ref i);
        // Example: "[1] x" parses [1] but leaves i at 'x', so the whole call returns null.
        return ok && i == json.Length ? value : null;
    }

    static void Encode(object value, StringBuilder sb)
    {
        // Order matters here: a string and a dictionary are both IEnumerable, so both are tested
        // before the general IEnumerable case. Otherwise a string would be written as an array of
        // chars.
        if (value == null)
            sb.Append("null");
        else if (value is string)
            EncodeString((string)value, sb);
        else if (value is bool)
            sb.Append((bool)value ? "true" : "false");
        else if (value is IDictionary)
        {
            sb.Append('{');
            bool first = true;
            foreach (DictionaryEntry e in (IDictionary)value)
            {
                if (!first)
                    sb.Append(',');
                first = false;
                // Keys are written through ToString, so non-string keys become JSON strings.
                EncodeString(e.Key.ToString(), sb);
                sb.Append(':');
                Encode(e.Value, sb);
            }
            sb.Append('}');
        }
        else if (value is IEnumerable)
        {
            sb.Append('[');
            bool first = true;
            foreach (object item in (IEnumerable)value)
            {
                if (!first)
                    sb.Append(',');
                first = false;
                Encode(item, sb);
            }
            sb.Append(']');
        }
        else if (value is float || value is double || value is decimal)
            sb.Append(System.Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
        else if (value is System.IConvertible && !(value is char))
            sb.Append(System.Convert.ToString(value, CultureInfo.InvariantCulture));
        else
            EncodeString(value.ToString(), sb);
    }

    static void EncodeString(string s, StringBuilder sb)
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
                    if (c < ' ')
                        sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else
                        sb.Append(c);
                    break;
            }
        }
        sb.Append('"');
    }

    static void SkipSpace(string s, ref int i)
    {
        while (i < s.Length && char.IsWhiteSpace(s[i]))
            i++;
    }

    static object Parse(string s, ref int i, ref bool ok)
    {
        SkipSpace(s, ref i);
        if (i >= s.Length)
        {
            ok = false;
            return null;
        }
        char c = s[i];
        if (c == '{')
        {
            Hashtable table = new Hashtable();
            i++;
            SkipSpace(s, ref i);
            // An empty object is handled before the loop, because the loop requires a key first.
            if (i < s.Length && s[i] == '}')
            {
                i++;
                return table;
            }
            while (ok)
            {
                SkipSpace(s, ref i);
                // A key must start with a quote; anything else gives a null key, which sets ok
                // false.
                string key = i < s.Length && s[i] == '"' ? ParseString(s, ref i, ref ok) : null;
                SkipSpace(s, ref i);
                if (key == null || i >= s.Length || s[i] != ':')
                {
                    ok = false;
                    return null;
                }
                i++;
                // A later duplicate key overwrites the earlier one in the Hashtable.
                table[key] = Parse(s, ref i, ref ok);
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == ',')
                    i++;
                else if (i < s.Length && s[i] == '}')
                {
                    i++;
                    return table;
                }
                else
                    ok = false;
            }
            // Reached only after ok turned false, in a nested value or at a bad separator.
            return null;
        }
        if (c == '[')
        {
            ArrayList list = new ArrayList();
            i++;
            SkipSpace(s, ref i);
            if (i < s.Length && s[i] == ']')
            {
                i++;
                return list;
            }
            while (ok)
            {
                list.Add(Parse(s, ref i, ref ok));
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == ',')
                    i++;
                else if (i < s.Length && s[i] == ']')
                {
                    i++;
                    return list;
                }
                else
                    ok = false;
            }
            return null;
        }
        if (c == '"')
            return ParseString(s, ref i, ref ok);
        // Keywords match by exact-case ordinal comparison. A cut-off word such as "tru" does not
        // match, so it drops to the number scan and fails there.
        foreach (string word in new[] { "true", "false", "null" })
        {
            if (string.CompareOrdinal(s, i, word, 0, word.Length) == 0)
            {
                i += word.Length;
                return word == "null" ? null : (object)(word == "true");
            }
        }
        // The scan takes every sign, digit, dot and exponent character, then tries long before
        // double. For example, "42" gives long 42, "4.2e1" gives double 42, and "1-2" fails both
        // and sets ok false.
        int start = i;
        while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0)
            i++;
        string number = s.Substring(start, i - start);
        long l;
        double d;
        if (long.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
            return l;
        if (double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            return d;
        ok = false;
        return null;
    }

    static string ParseString(string s, ref int i, ref bool ok)
    {
        StringBuilder sb = new StringBuilder();
        // Skips the opening quote, which the caller has already checked.
        i++;
        while (i < s.Length)
        {
            char c = s[i++];
            if (c == '"')
                return sb.ToString();
            if (c != '\\')
            {
                sb.Append(c);
                continue;
            }
            if (i >= s.Length)
                break;
            char e = s[i++];
            switch (e)
            {
                case 'n': sb.Append('\n'); break;
                case 'r': sb.Append('\r'); break;
                case 't': sb.Append('\t'); break;
                case 'b': sb.Append('\b'); break;
                case 'f': sb.Append('\f'); break;
                case 'u':
                    if (i + 4 > s.Length)
                    {
                        ok = false;
                        return null;
                    }
                    sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                    i += 4;
                    break;
                // Any other escaped character stands for itself, so \" and \\ decode to the
                // character after the backslash.
                default: sb.Append(e); break;
            }
        }
        // Running out of text before the closing quote fails the parse.
        ok = false;
        return null;
    }
}
