// Stand-in for UnityEngine.JsonUtility with Unity's serializer rules: public and [SerializeField] instance
// fields (base classes included), not properties, statics, [NonSerialized], delegates, Dictionary, HashSet,
// DateTime, TimeSpan or Guid; enums as numbers; lists, arrays and nested [Serializable] classes and structs;
// ISerializationCallbackReceiver on nested objects too. A parse error throws.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
                {
                    WriteObject(writer, obj, 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(json);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            using (document)
            {
                if (document.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new ArgumentException("JSON must represent an object type.");
                }
                // A type derived from UnityEngine.Object is created and filled here, unlike
                // Unity's FromJson, which throws for such types and points to FromJsonOverwrite.
                return ReadObject(document.RootElement, type, 0);
            }
        }

        private static bool Skipped(Type type)
        {
            // Fields holding a UnityEngine.Object are left out here, while Unity's ToJson writes
            // them as an object with an instanceID.
            if (typeof(Delegate).IsAssignableFrom(type) || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid)
                || type.IsInterface || type.IsPointer || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsGenericType)
            {
                var definition = type.GetGenericTypeDefinition();
                if (definition == typeof(Dictionary<,>) || definition == typeof(HashSet<>))
                {
                    return true;
                }
            }
            return false;
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (var t in chain)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || Skipped(f.FieldType))
                    {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                    {
                        continue;
                    }
                    if (!IsSerializableValue(f.FieldType))
                    {
                        continue;
                    }
                    yield return f;
                }
            }
        }

        private static bool IsSerializableValue(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && !type.GetElementType().IsArray && IsSerializableValue(type.GetElementType()) && !Skipped(type.GetElementType());
            }
            if (IsList(type))
            {
                var element = type.GetGenericArguments()[0];
                return !IsList(element) && !element.IsArray && IsSerializableValue(element) && !Skipped(element);
            }
            return !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && !Skipped(type);
        }

        private static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        private static void WriteObject(Utf8JsonWriter writer, object obj, int depth)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            writer.WriteStartObject();
            if (depth <= 10)
            {
                foreach (var f in Fields(obj.GetType()))
                {
                    writer.WritePropertyName(f.Name);
                    WriteValue(writer, f.GetValue(obj), f.FieldType, depth);
                }
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, object value, Type type, int depth)
        {
            if (type == typeof(string))
            {
                writer.WriteStringValue((string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (type.IsEnum)
            {
                writer.WriteNumberValue(Convert.ToInt64(value));
            }
            else if (type == typeof(float))
            {
                writer.WriteRawValue(((float)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (type == typeof(double))
            {
                writer.WriteRawValue(((double)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (type == typeof(char))
            {
                writer.WriteNumberValue((char)value);
            }
            else if (type.IsPrimitive || type == typeof(decimal))
            {
                writer.WriteRawValue(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else if (type.IsArray || IsList(type))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (var item in (IEnumerable)value)
                    {
                        WriteValue(writer, item, element, depth + 1);
                    }
                }
                writer.WriteEndArray();
            }
            else
            {
                WriteObject(writer, value ?? New(type), depth + 1);
            }
        }

        private static object New(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
        }

        private static object ReadObject(JsonElement element, Type type, int depth)
        {
            var obj = New(type);
            if (element.ValueKind == JsonValueKind.Object && depth <= 10)
            {
                foreach (var f in Fields(type))
                {
                    if (element.TryGetProperty(f.Name, out var value))
                    {
                        f.SetValue(obj, ReadValue(value, f.FieldType, depth));
                    }
                }
            }
            (obj as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return obj;
        }

        private static object ReadValue(JsonElement value, Type type, int depth)
        {
            if (type == typeof(string))
            {
                return value.ValueKind == JsonValueKind.String ? value.GetString() : value.ToString();
            }
            if (type == typeof(bool))
            {
                return value.ValueKind == JsonValueKind.True || (value.ValueKind == JsonValueKind.Number && value.GetDouble() != 0);
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, value.GetInt64());
            }
            if (type == typeof(char))
            {
                return (char)value.GetInt32();
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                // Whole numbers are read as such: a long past 2^53 would lose digits through a double.
                if (value.TryGetInt64(out var whole))
                {
                    return Convert.ChangeType(whole, type, CultureInfo.InvariantCulture);
                }
                return Convert.ChangeType(value.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray || IsList(type))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = value.ValueKind == JsonValueKind.Array
                    ? value.EnumerateArray().Select(v => ReadValue(v, element, depth + 1)).ToList()
                    : new List<object>();
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        array.SetValue(items[i], i);
                    }
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in items)
                {
                    list.Add(item);
                }
                return list;
            }
            return ReadObject(value, type, depth + 1);
        }
    }
}
