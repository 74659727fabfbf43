// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour: component lookups, enabled flag, coroutines.
using System;
using System.Collections;

namespace UnityEngine;

public class Component : Object
{
    [NonSerialized] private GameObject _gameObject;

    public GameObject gameObject { get => _gameObject; internal set => _gameObject = value; }
    public Transform transform => _gameObject?.transform;
    public override string name { get => _gameObject?.name; set { if (_gameObject != null) _gameObject.name = value; } }
    public bool CompareTag(string t) => _gameObject.CompareTag(t);

    public T GetComponent<T>() => _gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>(bool includeInactive = false) => _gameObject.GetComponentInParent<T>(includeInactive);
}

public class Behaviour : Component
{
    private bool _enabled = true;

    /// <summary>On an active object, enabling sends OnEnable and disabling OnDisable; coroutines keep running.</summary>
    public bool enabled
    {
        get => _enabled;
        set
        {
            if (_enabled == value) return;
            _enabled = value;
            if (this is MonoBehaviour b && gameObject != null && gameObject.activeInHierarchy)
                if (value) b.Wake(); else b.Sleep(false);
        }
    }

    public bool isActiveAndEnabled => _enabled && gameObject != null && gameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    [NonSerialized] internal bool awoken, live, started;

    internal void Wake()
    {
        if (!awoken) { awoken = true; Messages.Send(this, "Awake"); }
        if (enabled && !live && !destroyed && gameObject.activeInHierarchy) { live = true; Messages.Send(this, "OnEnable"); }
    }

    internal void Sleep(bool stopCoroutines)
    {
        if (stopCoroutines) Coroutines.Stop(this);
        if (live) { live = false; Messages.Send(this, "OnDisable"); }
    }

    /// <summary>Runs the routine at once up to its first yield. On an inactive object it only warns and returns null.</summary>
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (gameObject == null || !gameObject.activeInHierarchy)
        {
            // Logged as a warning here; Unity logs this as an error.
            Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
            return null;
        }
        return Coroutines.Start(this, routine);
    }

    public void StopAllCoroutines() => Coroutines.Stop(this);
}
