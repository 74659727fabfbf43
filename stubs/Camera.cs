// Stand-in for Unity's UnityEngine.Camera: orthographic screen/world maths, Camera.main, depth; rendering holds values only.
using System.Linq;

namespace UnityEngine;

public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }

/// <summary>Always orthographic, looking down +z without rotation. Screen y grows upwards from the bottom, as in Unity.</summary>
public sealed class Camera : Behaviour
{
    private float _aspect = -1;

    /// <summary>The first enabled camera (hierarchy order) whose object is tagged "MainCamera".</summary>
    public static Camera main => Engine.Components<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
    public static Camera[] allCameras => Engine.Components<Camera>().Where(c => c.isActiveAndEnabled).ToArray();

    public float orthographicSize { get; set; } = 5;
    public float depth { get; set; }
    public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
    public RenderTexture targetTexture { get; set; }
    /// <summary>Viewport rectangle, 0..1 of the screen.</summary>
    public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

    /// <summary>Width / height of the camera's pixels unless set.</summary>
    public float aspect { get => _aspect > 0 ? _aspect : (float)pixelWidth / pixelHeight; set => _aspect = value; }

    private float TargetWidth => targetTexture != null ? targetTexture.width : Screen.width;
    private float TargetHeight => targetTexture != null ? targetTexture.height : Screen.height;
    public Rect pixelRect => new Rect(rect.x * TargetWidth, rect.y * TargetHeight, rect.width * TargetWidth, rect.height * TargetHeight);
    public int pixelWidth => (int)pixelRect.width;
    public int pixelHeight => (int)pixelRect.height;

    /// <summary>Does nothing: there is no renderer.</summary>
    public void Render() { }

    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        var r = pixelRect;
        var c = transform.position;
        float vx = (p.x - r.x) / r.width, vy = (p.y - r.y) / r.height;
        return new Vector3(c.x + (vx * 2 - 1) * orthographicSize * aspect, c.y + (vy * 2 - 1) * orthographicSize, c.z + p.z);
    }

    public Vector3 WorldToScreenPoint(Vector3 p)
    {
        var r = pixelRect;
        var c = transform.position;
        float vx = ((p.x - c.x) / (orthographicSize * aspect) + 1) / 2, vy = ((p.y - c.y) / orthographicSize + 1) / 2;
        return new Vector3(r.x + vx * r.width, r.y + vy * r.height, p.z - c.z);
    }
}
