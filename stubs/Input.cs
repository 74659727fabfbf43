// Stand-in for Unity's UnityEngine.Input: pointer and keys set by the host (Input.SetPointer/PressKey); no touches.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public static class Input
{
    private static Vector3 _pointer;
    private static bool _down, _wasDown, _pressed, _released;
    private static readonly HashSet<KeyCode> _pending = new HashSet<KeyCode>(), _keys = new HashSet<KeyCode>();

    /// <summary>Host API: pointer position in screen pixels and the left button, held until changed.</summary>
    public static void SetPointer(Vector3 screenPosition, bool leftButtonDown)
    {
        _pointer = screenPosition;
        _down = leftButtonDown;
    }

    /// <summary>Host API: GetKeyDown and GetKey are true for this key during the next frame only.</summary>
    public static void PressKey(KeyCode key) => _pending.Add(key);

    internal static void BeginFrame()
    {
        _keys.Clear();
        _keys.UnionWith(_pending);
        _pending.Clear();
        _pressed = _down && !_wasDown;
        _released = !_down && _wasDown;
        _wasDown = _down;
    }

    internal static void EndFrame()
    {
        _keys.Clear();
        _pressed = _released = false;
    }

    internal static void Reset()
    {
        EndFrame();
        _pending.Clear();
        _pointer = Vector3.zero;
        _down = _wasDown = false;
    }

    public static Vector3 mousePosition => _pointer;
    /// <summary>
    /// Only button 0 is seen here; Unity also reads buttons 1 and 2.
    /// </summary>
    public static bool GetMouseButton(int button) => button == 0 && _down;
    public static bool GetMouseButtonDown(int button) => button == 0 && _pressed;
    public static bool GetMouseButtonUp(int button) => button == 0 && _released;
    /// <summary>
    /// True only in the frame after PressKey, like GetKeyDown; Unity keeps GetKey true while the
    /// key is held.
    /// </summary>
    public static bool GetKey(KeyCode key) => _keys.Contains(key);
    public static bool GetKeyDown(KeyCode key) => _keys.Contains(key);
    /// <summary>
    /// Always 0 here; Unity counts the current touches.
    /// </summary>
    public static int touchCount => 0;
    public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
}

public struct Touch
{
    public Vector2 position { get; set; }
}

public enum KeyCode
{
    None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    BackQuote = 96,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    Delete = 127,
    UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
    F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
    Mouse0 = 323, Mouse1, Mouse2,
}
