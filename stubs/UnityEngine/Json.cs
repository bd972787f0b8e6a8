// Stand-in for Unity's JsonUtility, handing on to System.Text.Json (public fields, enums as numbers); not Unity's code.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static JsonSerializerOptions Options(bool pretty)
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(FieldsOnly);
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                WriteIndented = pretty,
                NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
                TypeInfoResolver = resolver,
            };
        }

        static readonly JsonSerializerOptions compact = Options(false), indented = Options(true);

        // As Unity: fields only (no properties), and objects made without calling a constructor with parameters.
        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            // Unity's JsonUtility also writes and reads private fields marked SerializeField; with
            // IncludeFields the serializer here takes public fields only, so this stub leaves such
            // fields out.
            foreach (var p in info.Properties.Where(p => p.AttributeProvider is PropertyInfo || ((FieldInfo)p.AttributeProvider).IsDefined(typeof(NonSerializedAttribute), false)).ToList())
                info.Properties.Remove(p);
            foreach (var p in info.Properties) NeverNull(info, p);
            var type = info.Type;
            if (type.IsValueType || type.IsAbstract) return;
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null)
                info.CreateObject = () => Activator.CreateInstance(type, true);
            else
                info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(type);
        }

        // As Unity: a null or missing string, list, array or data object is written and read as an empty one.
        static void NeverNull(JsonTypeInfo info, JsonPropertyInfo p)
        {
            var t = p.PropertyType; var owner = info.Type;
            bool list = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>);
            if (!(t == typeof(string) || t.IsArray || list || Engine.IsCustomSerializable(t) && !t.IsValueType && t != owner)) return;
            Func<object> empty = () => t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Engine.New(t);
            var get = p.Get; var set = p.Set;
            if (get != null) p.Get = o => get(o) ?? empty();
            if (set != null) p.Set = (o, v) => set(o, v ?? empty());
            if (get != null && set != null) { var done = info.OnDeserialized; info.OnDeserialized = o => { done?.Invoke(o); if (get(o) == null) set(o, empty()); }; }
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? indented : compact);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            return JsonSerializer.Deserialize(json, type, compact);
        }
    }
}
