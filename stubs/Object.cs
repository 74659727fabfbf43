// Stand-in for Unity's UnityEngine.Object (null semantics, Instantiate as a deep clone, Destroy), its attributes and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

public class Object
{
    [NonSerialized] private string _name;
    [NonSerialized] internal bool destroyed;

    public virtual string name { get => _name; set => _name = value; }

    public static bool operator ==(Object a, Object b)
    {
        bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => (o is null || o is Object) && this == (Object)o;
    public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
    public override string ToString() => name + " (" + GetType().FullName + ")";

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone.Run(original, position, rotation);

    /// <summary>Destroys at once (Unity waits for the end of the frame): components get OnDisable, objects leave the scene.</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        if (obj is GameObject go) go.DestroyTree();
        else if (obj is Component c) { if (!(c is Transform)) c.gameObject.RemoveComponent(c); }
        else obj.destroyed = true;
    }
}

/// <summary>
/// Deep clone of a game object tree: each component a new instance (its constructor runs) with its serialized fields
/// copied; references into the tree point at the clones, other Objects are shared, [Serializable] objects are cloned.
/// </summary>
internal static class Clone
{
    private static readonly object Skip = new object();

    internal static Object Run(Object original, Vector3 position, Quaternion rotation)
    {
        var srcRoot = original as GameObject ?? (original as Component)?.gameObject;
        if (srcRoot == null) throw new ArgumentException("The Object you want to instantiate is null or not a GameObject or Component.");
        var map = new Dictionary<Object, Object>();
        var pairs = new List<(Component, Component)>();
        var root = Tree(srcRoot, map, pairs, true);
        root.name = srcRoot.name + "(Clone)";
        foreach (var (s, d) in pairs) CopyFields(s, d, map);
        root.transform.SetParent(null, false);
        root.transform.position = position;
        root.transform.rotation = rotation;
        if (srcRoot.activeSelf) root.SetActive(true);
        return map[original];
    }

    private static GameObject Tree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs, bool root)
    {
        // The root stays inactive and out of the scene until every field is copied.
        var go = new GameObject(src.name, src.transform.GetType(), !root && src.activeSelf) { tag = src.tag, layer = src.layer };
        map[src] = go;
        foreach (var c in src.components)
        {
            var d = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
            if (!(c is Transform)) go.Attach(d);
            map[c] = d;
            pairs.Add((c, d));
        }
        foreach (var child in src.transform.children) Tree(child.gameObject, map, pairs, false).transform.Link(go.transform);
        return go;
    }

    /// <summary>Copies the serialized fields: all of the stand-in's own types, only public or [SerializeField] ones of game types.</summary>
    internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
    {
        for (var t = src.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
        {
            bool builtin = t.Assembly == typeof(Object).Assembly;
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                if (!builtin && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                var v = Value(f.GetValue(src), map);
                if (v != Skip) f.SetValue(dst, v);
            }
        }
    }

    private static object Value(object v, Dictionary<Object, Object> map)
    {
        switch (v)
        {
            case null: return null;
            case Object o: return map.TryGetValue(o, out var c) ? c : o;
            case string _: return v;
            case Delegate _: return Skip;
            case Array a:
                var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var e = Value(a.GetValue(i), map); if (e != Skip) arr.SetValue(e, i); }
                return arr;
        }
        var type = v.GetType();
        if (type.IsValueType) return v;
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            var list = (IList)Activator.CreateInstance(type);
            foreach (var e in (IList)v) { var x = Value(e, map); if (x != Skip) list.Add(x); }
            return list;
        }
        if (!type.IsDefined(typeof(SerializableAttribute), false) || type.Namespace?.StartsWith("System") == true) return Skip;
        var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
        CopyFields(v, copy, map);
        return copy;
    }
}

[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

/// <summary>Log lines go to standard error, so they never mix with what the player prints.</summary>
public static class Debug
{
    public static void LogWarning(object message) => Console.Error.WriteLine("warning: " + message);
    public static void LogException(Exception e) => Console.Error.WriteLine("exception: " + e);
}
