// Stand-in for Unity's UnityEngine.GameObject: a named node with components, active flag, tag and Awake/OnEnable/OnDisable on (de)activation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    private bool _active;

    public string tag { get; set; } = "Untagged";
    public int layer { get; set; }
    public Transform transform { get; }
    public bool activeSelf => _active;
    public bool activeInHierarchy => _active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>A new object is active at the scene root; typeof(RectTransform) among the types makes its transform a RectTransform.</summary>
    public GameObject(string name, params Type[] components)
        : this(name, components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform), true)
    {
        transform.SetParent(null);
        foreach (var t in components) AddComponent(t);
    }

    internal GameObject(string name, Type transformType, bool active)
    {
        this.name = name;
        _active = active;
        transform = (Transform)Activator.CreateInstance(transformType, true);
        Attach(transform);
    }

    public bool CompareTag(string t) => tag == t;

    public void SetActive(bool value)
    {
        if (_active == value || destroyed) return;
        bool was = activeInHierarchy;
        _active = value;
        ActiveChanged(was);
    }

    internal void ActiveChanged(bool was)
    {
        bool now = activeInHierarchy;
        if (was == now) return;
        if (now) Activate(); else Deactivate();
    }

    /// <summary>Depth first: per component Awake (first time) then OnEnable, then the active children.</summary>
    private void Activate()
    {
        foreach (var c in components.ToArray())
        {
            if (!activeInHierarchy) return;
            if (c is MonoBehaviour b && !b.destroyed) b.Wake();
        }
        foreach (var t in transform.children.ToArray())
            if (activeInHierarchy && t.parent == transform && t.gameObject._active) t.gameObject.Activate();
    }

    /// <summary>OnDisable and the end of every coroutine in the subtree that was active.</summary>
    private void Deactivate()
    {
        foreach (var c in components.ToArray()) (c as MonoBehaviour)?.Sleep(true);
        foreach (var t in transform.children.ToArray())
            if (t.gameObject._active) t.gameObject.Deactivate();
    }

    internal void Attach(Component c)
    {
        c.gameObject = this;
        components.Add(c);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    /// <summary>On an active object the new behaviour gets Awake and OnEnable at once.</summary>
    public Component AddComponent(Type type)
    {
        if (typeof(Transform).IsAssignableFrom(type))
            return type.IsInstanceOfType(transform) ? transform : null;
        var c = (Component)Activator.CreateInstance(type, true);
        Attach(c);
        if (c is MonoBehaviour b && activeInHierarchy) b.Wake();
        return c;
    }

    internal void RemoveComponent(Component c)
    {
        (c as MonoBehaviour)?.Sleep(true);
        components.Remove(c);
        c.destroyed = true;
    }

    internal void DestroyTree()
    {
        if (activeInHierarchy) Deactivate();
        transform.Unlink();
        MarkDestroyed(this);
    }

    private static void MarkDestroyed(GameObject go)
    {
        go.destroyed = true;
        foreach (var c in go.components) c.destroyed = true;
        foreach (var t in go.transform.children) MarkDestroyed(t.gameObject);
    }

    /// <summary>This object and its descendants, depth first; inactive ones only when asked.</summary>
    internal void Collect(List<GameObject> into, bool includeInactive)
    {
        if (!includeInactive && !activeInHierarchy) return;
        into.Add(this);
        foreach (var t in transform.children) t.gameObject.Collect(into, includeInactive);
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var all = new List<GameObject>();
        Collect(all, includeInactive);
        return all.SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    /// <summary>This object first, then its parents; inactive objects are skipped unless asked.</summary>
    public T GetComponentInParent<T>(bool includeInactive = false)
    {
        for (var go = this; go != null; go = go.transform.parent?.gameObject)
        {
            if (!includeInactive && !go.activeInHierarchy) continue;
            var c = go.GetComponent<T>();
            if (c != null) return c;
        }
        return default;
    }
}
