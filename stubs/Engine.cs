// Stand-in for Unity's player loop (host API Engine.Frame/Reset/Roots), messages, coroutines, Time, Screen and Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>Host API (not Unity's): the player and the tests drive the scene with it.</summary>
public static class Engine
{
    internal static readonly List<GameObject> roots = new List<GameObject>();
    internal static double clock;
    internal static bool endOfFrame, inFrame;
    private static GameObject _mouseTarget;

    /// <summary>Scene root objects in creation order.</summary>
    public static IEnumerable<GameObject> Roots => roots.ToArray();

    /// <summary>Exceptions thrown by messages and coroutines: logged and kept here, the frame goes on (as in Unity).</summary>
    public static List<Exception> Errors { get; } = new List<Exception>();

    /// <summary>
    /// One frame: time; Start for behaviours not yet started; OnMouseDown/OnMouseUp; Update; coroutines waiting
    /// on null, WaitForSeconds or a finished coroutine; LateUpdate; WaitForEndOfFrame coroutines; key presses cleared.
    /// </summary>
    public static void Frame(float deltaTime)
    {
        Time.frameCount++;
        Time.deltaTime = deltaTime;
        clock += deltaTime;
        Time.time = (float)clock;
        inFrame = true;
        Input.BeginFrame();
        for (int i = 0; i < 100; i++)
        {
            var todo = Behaviours().Where(b => !b.started).ToList();
            if (todo.Count == 0) break;
            foreach (var b in todo)
                if (!b.started && b.live && b.isActiveAndEnabled) { b.started = true; Messages.Send(b, "Start"); }
        }
        Mouse();
        Call("Update");
        Coroutines.Resume(false);
        Call("LateUpdate");
        endOfFrame = true;
        Coroutines.Resume(true);
        endOfFrame = inFrame = false;
        Input.EndFrame();
    }

    /// <summary>Forgets every object, coroutine, the time, the input and the errors (a new scene or test).</summary>
    public static void Reset()
    {
        roots.Clear();
        Coroutines.all.Clear();
        clock = 0;
        Time.time = Time.deltaTime = 0;
        Time.frameCount = 0;
        Input.Reset();
        _mouseTarget = null;
        Errors.Clear();
        Application.HasQuit = false;
        AudioListener.volume = 1;
        PlayerPrefs.Reload();
    }

    internal static void Fail(Exception e)
    {
        if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
        Errors.Add(e);
        Debug.LogException(e);
    }

    /// <summary>Components of the active objects of the scene, depth first in hierarchy order.</summary>
    internal static IEnumerable<T> Components<T>()
    {
        var list = new List<GameObject>();
        foreach (var r in roots.ToArray()) r.Collect(list, false);
        return list.SelectMany(g => g.components.OfType<T>());
    }

    private static List<MonoBehaviour> Behaviours() => Components<MonoBehaviour>().Where(b => b.live && b.isActiveAndEnabled).ToList();

    private static void Call(string message)
    {
        foreach (var b in Behaviours())
            if (b.started && b.live && b.isActiveAndEnabled) Messages.Send(b, message);
    }

    /// <summary>OnMouseDown to the nearest collider under the pointer (cameras by depth, highest first); OnMouseUp to the same object.</summary>
    private static void Mouse()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _mouseTarget = null;
            foreach (var cam in Camera.allCameras.Where(c => c.targetTexture == null).OrderByDescending(c => c.depth))
            {
                if (!cam.pixelRect.Contains(Input.mousePosition)) continue;
                var p = cam.ScreenToWorldPoint(Input.mousePosition);
                var hits = Physics2D.GetRayIntersectionAll(new Ray(new Vector3(p.x, p.y, cam.transform.position.z), Vector3.forward));
                if (hits.Length == 0) continue;
                _mouseTarget = hits[0].collider.gameObject;
                SendAll(_mouseTarget, "OnMouseDown");
                break;
            }
        }
        if (Input.GetMouseButtonUp(0) && _mouseTarget != null)
        {
            var target = _mouseTarget;
            _mouseTarget = null;
            SendAll(target, "OnMouseUp");
        }
    }

    private static void SendAll(GameObject go, string message)
    {
        foreach (var b in go.GetComponents<MonoBehaviour>())
            if (b.isActiveAndEnabled) Messages.Send(b, message);
    }
}

/// <summary>Unity's messages, found by name on the behaviour's type or its bases, public or not.</summary>
internal static class Messages
{
    private static readonly Dictionary<(Type, string), MethodInfo> Cache = new Dictionary<(Type, string), MethodInfo>();

    internal static void Send(MonoBehaviour b, string name)
    {
        var type = b.GetType();
        if (!Cache.TryGetValue((type, name), out var m))
        {
            for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            Cache[(type, name)] = m;
        }
        if (m == null) return;
        try
        {
            if (m.Invoke(b, null) is IEnumerator routine) b.StartCoroutine(routine);
        }
        catch (Exception e) { Engine.Fail(e); }
    }
}

public class YieldInstruction { }

public sealed class WaitForSeconds(float seconds) : YieldInstruction
{
    internal readonly float seconds = seconds;
}

public sealed class WaitForEndOfFrame : YieldInstruction { }

public sealed class Coroutine : YieldInstruction
{
    internal enum Wait { Frame, Seconds, EndOfFrame, Routine }
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal bool done;
    internal Wait wait;
    internal int frame; // frame of the last yield (for WaitForEndOfFrame: the frame to resume in)
    internal double until;
    internal Coroutine waitingOn;
}

internal static class Coroutines
{
    internal static readonly List<Coroutine> all = new List<Coroutine>();

    internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
    {
        var c = new Coroutine { owner = owner, routine = routine };
        all.Add(c);
        Step(c);
        return c;
    }

    internal static void Stop(MonoBehaviour owner)
    {
        foreach (var c in all.Where(c => c.owner == owner).ToList()) Stop(c);
    }

    internal static void Stop(Coroutine c)
    {
        if (c == null) return;
        c.done = true;
        all.Remove(c);
    }

    /// <summary>Runs the routine to its next yield and notes what it waits for.</summary>
    private static void Step(Coroutine c)
    {
        while (!c.done)
        {
            c.waitingOn = null;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Engine.Fail(e); more = false; }
            if (c.done) return;
            if (!more) { Finish(c); return; }
            var y = c.routine.Current;
            c.frame = Time.frameCount;
            if (y is WaitForSeconds w) { c.wait = Coroutine.Wait.Seconds; c.until = Engine.clock + w.seconds; return; }
            if (y is WaitForEndOfFrame) { c.wait = Coroutine.Wait.EndOfFrame; c.frame += !Engine.inFrame || Engine.endOfFrame ? 1 : 0; return; }
            var sub = y as Coroutine ?? (y is IEnumerator e2 ? Start(c.owner, e2) : null);
            if (sub == null) { c.wait = Coroutine.Wait.Frame; return; }
            if (sub.done) continue;
            c.wait = Coroutine.Wait.Routine;
            c.waitingOn = sub;
            return;
        }
    }

    /// <summary>A finished routine resumes at once the routines that yielded it.</summary>
    private static void Finish(Coroutine c)
    {
        c.done = true;
        all.Remove(c);
        foreach (var w in all.Where(x => x.waitingOn == c).ToList())
            if (!w.done) Step(w);
    }

    internal static void Resume(bool endOfFrame)
    {
        int now = Time.frameCount;
        foreach (var c in all.ToList())
        {
            if (c.done) continue;
            bool ready = endOfFrame
                ? c.wait == Coroutine.Wait.EndOfFrame && c.frame <= now
                : (c.wait == Coroutine.Wait.Frame && c.frame < now) ||
                  (c.wait == Coroutine.Wait.Seconds && c.frame < now && Engine.clock >= c.until - 1e-5);
            if (ready) Step(c);
        }
    }
}

public static class Time
{
    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
    public static int frameCount { get; internal set; }
}

/// <summary>Screen size in pixels: settable host values, 1080 x 1920 by default.</summary>
public static class Screen
{
    public static int width { get; set; } = 1080;
    public static int height { get; set; } = 1920;
    public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
}

public static class SleepTimeout
{
    public const int NeverSleep = -1;
    public const int SystemSetting = -2;
}

public static class Application
{
    public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
    public static string version { get; set; } = "1.0.0";
    /// <summary>Host API: true once the game has called Quit.</summary>
    public static bool HasQuit { get; set; }
    public static void Quit() => HasQuit = true;
}

public enum RuntimePlatform
{
    Android = 11, LinuxPlayer = 13,
}
