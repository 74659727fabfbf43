// Stand-in for Unity's UnityEngine.Transform and RectTransform: the object tree and positions (rotation and scale are held, not used in the maths).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    [NonSerialized] private Transform _parent;
    [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

    internal Transform() { }

    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;

    public Vector3 position
    {
        get => _parent == null ? localPosition : _parent.position + localPosition;
        set => localPosition = _parent == null ? value : value - _parent.position;
    }

    /// <summary>
    /// Returns the local rotation alone, unlike Unity, where rotation combines it with every
    /// parent's rotation.
    /// </summary>
    public Quaternion rotation { get => localRotation; set => localRotation = value; }

    /// <summary>Setting the parent keeps the world position, as in Unity.</summary>
    public Transform parent { get => _parent; set => SetParent(value, true); }
    public int childCount => children.Count;

    public void SetParent(Transform parent) => SetParent(parent, true);

    public void SetParent(Transform parent, bool worldPositionStays)
    {
        if (destroyed || (parent == _parent && (parent != null || Engine.roots.Contains(gameObject)))) return;
        var world = position;
        bool was = gameObject.activeInHierarchy;
        Unlink();
        _parent = parent;
        if (parent != null) parent.children.Add(this); else Engine.roots.Add(gameObject);
        if (worldPositionStays) position = world;
        gameObject.ActiveChanged(was);
    }

    internal void Link(Transform parent) { _parent = parent; parent.children.Add(this); }

    internal void Unlink()
    {
        if (_parent != null) _parent.children.Remove(this); else Engine.roots.Remove(gameObject);
        _parent = null;
    }

    public Transform GetChild(int index) => children[index];

    /// <summary>A direct child by name (or a "a/b" path); inactive children count.</summary>
    public Transform Find(string n)
    {
        var t = this;
        foreach (var part in n.Split('/'))
            if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
        return t;
    }

    /// <summary>
    /// Only the world position is added or taken away here, unlike Unity, which also applies
    /// rotation and scale in both of these.
    /// </summary>
    public Vector3 TransformPoint(Vector3 p) => position + p;
    public Vector3 InverseTransformPoint(Vector3 p) => p - position;
    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
}

public sealed class RectTransform : Transform
{
    internal RectTransform() { }
    public Vector2 sizeDelta { get; set; }
}
