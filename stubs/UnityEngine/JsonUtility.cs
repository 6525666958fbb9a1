// Stand-in for Unity's JsonUtility: the serialized fields of plain classes and structs to and from JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Public fields and [SerializeField] private ones (no properties) of primitives, strings, enums (as numbers),
    /// arrays, List&lt;T&gt; and [Serializable] classes and structs; other fields are left out.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonWriterOptions Options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// As the engine writes it, a null string is "", a null list or array [] and a null object one of defaults.
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null)
                return "";
            var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, Options))
                Write(writer, obj, obj.GetType());
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>
        /// A new T with the fields the JSON names; the others keep what T's parameterless constructor gave them.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            using var document = JsonDocument.Parse(json);
            // Any type is built here, including roots that are JSON arrays; Unity's FromJson
            // throws an ArgumentException for a root that is not an object and for MonoBehaviour
            // or ScriptableObject types.
            return (T)Read(document.RootElement, typeof(T));
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray)
                return type.GetElementType();
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        private static bool Supported(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
                return true;
            if (ElementType(type) is Type element)
                return ElementType(element) == null && Supported(element);
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && type.Assembly != typeof(object).Assembly &&
                !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type);
        }

        /// <summary>
        /// Serialized fields, base class first, each class in declaration order.
        /// </summary>
        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new Stack<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                chain.Push(t);
            foreach (var t in chain)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute)) && (field.IsPublic || field.IsDefined(typeof(SerializeField))) && Supported(field.FieldType))
                        yield return field;
                }
            }
        }

        private static void Write(Utf8JsonWriter writer, object value, Type type)
        {
            if (type == typeof(string))
                writer.WriteStringValue((string)value ?? "");
            else if (type == typeof(bool))
                writer.WriteBooleanValue((bool)value);
            else if (type == typeof(float))
                writer.WriteNumberValue((float)value);
            else if (type == typeof(double))
                writer.WriteNumberValue((double)value);
            else if (type.IsPrimitive || type.IsEnum)
                writer.WriteNumberValue(Convert.ToDecimal(value));
            else if (ElementType(type) is Type element)
            {
                writer.WriteStartArray();
                foreach (var item in (IEnumerable)value ?? Array.Empty<object>())
                    Write(writer, item, element);
                writer.WriteEndArray();
            }
            else
            {
                value ??= World.New(type);
                writer.WriteStartObject();
                foreach (var field in Fields(type))
                {
                    writer.WritePropertyName(field.Name);
                    Write(writer, field.GetValue(value), field.FieldType);
                }
                writer.WriteEndObject();
            }
        }

        private static object Read(JsonElement json, Type type)
        {
            if (type == typeof(string))
                return json.GetString();
            if (type == typeof(bool))
                return json.GetBoolean();
            if (type.IsEnum)
                return Enum.ToObject(type, json.GetInt64());
            if (type.IsPrimitive)
                return Convert.ChangeType(json.GetDouble(), type);
            if (ElementType(type) is Type element)
            {
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (var item in json.EnumerateArray())
                    list.Add(Read(item, element));
                if (!type.IsArray)
                    return list;
                var array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            var obj = World.New(type);
            foreach (var field in Fields(type))
            {
                if (json.TryGetProperty(field.Name, out var value) && value.ValueKind != JsonValueKind.Null)
                    field.SetValue(obj, Read(value, field.FieldType));
            }
            return obj;
        }
    }
}
