// Stand-in for Unity's JsonUtility, with its rules: public and [SerializeField] fields of
// [Serializable] classes and structs, arrays and List<T>, enums as numbers, fields absent from the
// text keep their defaults, nested objects are never null, ISerializationCallbackReceiver is called;
// properties and dictionaries are not serialized. Parsing and writing hand on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                // Nothing rejects a type derived from Object here; Unity's FromJson throws for
                // such types, which must be filled with FromJsonOverwrite instead.
                object obj = Cloner.Create(type);
                ReadObject(doc.RootElement, ref obj);
                return obj;
            }
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (Cloner.IsSerializable(f.FieldType) && !typeof(Object).IsAssignableFrom(f.FieldType)) fields.Insert(0, f);
                }
            }
            return fields;
        }

        private static void ReadObject(JsonElement e, ref object obj)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (!e.TryGetProperty(f.Name, out JsonElement v)) continue;
                f.SetValue(obj, ReadValue(v, f.FieldType, f.GetValue(obj)));
            }
            (obj as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        private static object ReadValue(JsonElement v, Type t, object current)
        {
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Null ? current : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0;
            if (t.IsEnum) return Enum.ToObject(t, v.ValueKind == JsonValueKind.Number ? v.GetInt64() : 0);
            if (t.IsPrimitive) return v.ValueKind == JsonValueKind.Number ? Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture) : current;
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                if (v.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement item in v.EnumerateArray()) items.Add(ReadValue(item, et, et.IsValueType ? Activator.CreateInstance(et) : null));
                }
                if (!t.IsArray) return items;
                Array a = Array.CreateInstance(et, items.Count);
                items.CopyTo(a, 0);
                return a;
            }
            object obj = current ?? Cloner.Create(t);
            if (v.ValueKind == JsonValueKind.Object) ReadObject(v, ref obj);
            return obj;
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return string.Empty;
            using (var ms = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    WriteObject(w, obj);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        private static void WriteObject(Utf8JsonWriter w, object obj)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            w.WriteStartObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType);
            }
            w.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter w, object value, Type t)
        {
            if (t == typeof(string)) w.WriteStringValue((string)value ?? string.Empty);
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)value);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(value));
            else if (t == typeof(float)) w.WriteNumberValue((float)value);
            else if (t == typeof(double)) w.WriteNumberValue((double)value);
            else if (t.IsPrimitive) w.WriteNumberValue(Convert.ToDecimal(value));
            else if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                if (value != null) foreach (object item in (IEnumerable)value) WriteValue(w, item, et);
                w.WriteEndArray();
            }
            else WriteObject(w, value ?? Cloner.Create(t));
        }
    }
}
