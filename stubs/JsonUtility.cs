// Stand-in for Unity's UnityEngine.JsonUtility, handed to Newtonsoft.Json with Unity's rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine;

/// <summary>
/// Public or [SerializeField] instance fields only (not static, readonly or [NonSerialized]), no properties,
/// enums as numbers; reading keeps constructor and field defaults for missing keys and replaces lists.
/// </summary>
public static class JsonUtility
{
    private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
    {
        ContractResolver = new FieldsOnly(),
        ObjectCreationHandling = ObjectCreationHandling.Replace,
    };

    public static string ToJson(object obj) => ToJson(obj, false);
    public static string ToJson(object obj, bool prettyPrint) =>
        obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);
    public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json, Settings);

    private sealed class FieldsOnly : DefaultContractResolver
    {
        /// <summary>Only arrays and List&lt;T&gt; are lists; any other type (say an enumerable struct) is an object of fields.</summary>
        protected override JsonContract CreateContract(Type type) =>
            type == typeof(string) || type.IsArray || !typeof(IEnumerable).IsAssignableFrom(type) || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                ? base.CreateContract(type) : CreateObjectContract(type);

        protected override List<MemberInfo> GetSerializableMembers(Type type)
        {
            var fields = new List<MemberInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))));
            return fields;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var p = base.CreateProperty(member, memberSerialization);
            p.Readable = p.Writable = true;
            return p;
        }
    }
}
