// Stand-in for UnityEngine.JsonUtility: writes and reads the fields Unity serializes (public or [SerializeField]),
// with lists, arrays and nested [Serializable] classes; engine objects are written as their instance id.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            StringBuilder sb = new StringBuilder();
            WriteObject(sb, obj, prettyPrint, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object target = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            FromJsonOverwrite(json, target);
            return target;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            object parsed;
            try { parsed = new Parser(json).ParseDocument(); }
            catch (FormatException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            if (!(parsed is Dictionary<string, object> d)) throw new ArgumentException("JSON must represent an object type.");
            Fill(objectToOverwrite, d);
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (Type x = t; x != null && x != typeof(object) && x != typeof(Object) && x != typeof(Component) && x != typeof(Behaviour) && x != typeof(MonoBehaviour); x = x.BaseType)
                foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Writable(f.FieldType))
                        yield return f;
        }
        static bool Writable(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t) || typeof(IDictionary).IsAssignableFrom(t)) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Arrays and lists whose element type is itself an array or list count as writable
            // here, so nested containers are written and read. Unity's serializer does not
            // serialize such nested collections and leaves the field out.
            if (t.IsArray) return t.GetArrayRank() == 1 && Writable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Writable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly && t.IsValueType;
        }

        // ---- writing ----

        static void WriteObject(StringBuilder sb, object obj, bool pretty, int indent)
        {
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (!first) sb.Append(',');
                first = false;
                NewLine(sb, pretty, indent + 1);
                WriteString(sb, f.Name);
                sb.Append(pretty ? ": " : ":");
                WriteValue(sb, f.GetValue(obj), f.FieldType, pretty, indent + 1);
            }
            if (!first) NewLine(sb, pretty, indent);
            sb.Append('}');
        }
        static void NewLine(StringBuilder sb, bool pretty, int indent) { if (pretty) sb.Append('\n').Append(' ', indent * 4); }

        static void WriteValue(StringBuilder sb, object v, Type type, bool pretty, int indent)
        {
            if (typeof(Object).IsAssignableFrom(type)) { sb.Append("{\"instanceID\":").Append(v is Object o && o ? o.GetInstanceID() : 0).Append('}'); return; }
            if (type == typeof(string)) { WriteString(sb, (string)v ?? ""); return; }
            if (type == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (type.IsEnum) { sb.Append(System.Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture)); return; }
            if (type == typeof(float)) { sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (type == typeof(double)) { sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (type == typeof(char)) { sb.Append((int)(char)v); return; }
            if (type.IsPrimitive) { sb.Append(System.Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            if (type.IsArray || v is IList)
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                sb.Append('[');
                bool first = true;
                if (v != null)
                    foreach (object e in (IList)v)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        NewLine(sb, pretty, indent + 1);
                        WriteValue(sb, e, et, pretty, indent + 1);
                    }
                if (!first) NewLine(sb, pretty, indent);
                sb.Append(']');
                return;
            }
            // A null field of a serializable class is written as a fresh default instance, with no
            // limit on how deep such classes nest. Unity's serializer stops nesting them after ten
            // levels.
            if (v == null) v = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
            WriteObject(sb, v, pretty, indent);
        }

        static void WriteString(StringBuilder sb, string s)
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
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // ---- reading ----

        static void Fill(object target, Dictionary<string, object> d)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                // Unity's serializer leaves no serialized string, list or array null, even one the JSON lacks.
                if (!d.TryGetValue(f.Name, out object raw))
                {
                    if (f.GetValue(target) == null && (f.FieldType.IsArray || f.FieldType.IsGenericType || f.FieldType == typeof(string))) f.SetValue(target, ConvertValue(null, f.FieldType, null));
                    continue;
                }
                f.SetValue(target, ConvertValue(raw, f.FieldType, f.GetValue(target)));
            }
        }

        static object ConvertValue(object raw, Type type, object existing)
        {
            if (type == typeof(string)) return raw as string ?? (raw == null ? "" : System.Convert.ToString(raw, CultureInfo.InvariantCulture));
            if (type == typeof(bool)) return raw is bool b ? b : raw is double n && n != 0;
            if (type.IsEnum) return Enum.ToObject(type, raw is double e ? (long)e : 0L);
            if (type.IsPrimitive) return raw is double x ? System.Convert.ChangeType(x, type, CultureInfo.InvariantCulture) : Activator.CreateInstance(type);
            if (type.IsArray)
            {
                List<object> items = raw as List<object> ?? new List<object>();
                Array a = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(ConvertValue(items[i], type.GetElementType(), null), i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(type);
                foreach (object item in raw as List<object> ?? new List<object>()) l.Add(ConvertValue(item, type.GetGenericArguments()[0], null));
                return l;
            }
            object target = existing ?? (type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true));
            if (raw is Dictionary<string, object> d) Fill(target, d);
            return target;
        }

        class Parser
        {
            readonly string m_S;
            int m_I;
            public Parser(string s) { m_S = s; }

            public object ParseDocument()
            {
                object v = Value();
                Skip();
                if (m_I < m_S.Length) throw new FormatException("unexpected text at " + m_I);
                return v;
            }
            void Skip() { while (m_I < m_S.Length && char.IsWhiteSpace(m_S[m_I])) m_I++; }
            char Peek() { Skip(); if (m_I >= m_S.Length) throw new FormatException("unexpected end"); return m_S[m_I]; }
            void Expect(char c) { if (Peek() != c) throw new FormatException("expected '" + c + "' at " + m_I); m_I++; }

            object Value()
            {
                char c = Peek();
                if (c == '{')
                {
                    m_I++;
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    if (Peek() == '}') { m_I++; return d; }
                    while (true)
                    {
                        string key = Str();
                        Expect(':');
                        d[key] = Value();
                        if (Peek() == ',') { m_I++; continue; }
                        Expect('}');
                        return d;
                    }
                }
                if (c == '[')
                {
                    m_I++;
                    List<object> l = new List<object>();
                    if (Peek() == ']') { m_I++; return l; }
                    while (true)
                    {
                        l.Add(Value());
                        if (Peek() == ',') { m_I++; continue; }
                        Expect(']');
                        return l;
                    }
                }
                if (c == '"') return Str();
                if (m_S.Substring(m_I).StartsWith("true")) { m_I += 4; return true; }
                if (m_S.Substring(m_I).StartsWith("false")) { m_I += 5; return false; }
                if (m_S.Substring(m_I).StartsWith("null")) { m_I += 4; return null; }
                int start = m_I;
                while (m_I < m_S.Length && "+-0123456789.eE".IndexOf(m_S[m_I]) >= 0) m_I++;
                if (start == m_I) throw new FormatException("unexpected '" + c + "' at " + m_I);
                return double.Parse(m_S.Substring(start, m_I - start), NumberStyles.Float, CultureInfo.InvariantCulture);
            }

            string Str()
            {
                Expect('"');
                StringBuilder sb = new StringBuilder();
                while (true)
                {
                    if (m_I >= m_S.Length) throw new FormatException("unterminated string");
                    char c = m_S[m_I++];
                    if (c == '"') return sb.ToString();
                    if (c != '\\') { sb.Append(c); continue; }
                    char e = m_S[m_I++];
                    switch (e)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u': sb.Append((char)System.Convert.ToInt32(m_S.Substring(m_I, 4), 16)); m_I += 4; break;
                        default: sb.Append(e); break;
                    }
                }
            }
        }
    }
}
