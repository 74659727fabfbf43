// Stand-in for Unity's drawing, texture, particle and sound classes: they only hold their values (plus a real PNG encoder).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine;

/// <summary>Host API: a blank placeholder sprite that only has a name.</summary>
public class Sprite : Object
{
    public Sprite(string name) { this.name = name; }
}

public class Renderer : Component
{
    public bool enabled { get; set; } = true;
    public int sortingOrder { get; set; }
}

public sealed class SpriteRenderer : Renderer
{
    public Sprite sprite { get; set; }
    public Color color { get; set; } = Color.white;
}

public sealed class Canvas : Behaviour { }

public sealed class ParticleSystem : Component
{
    private bool _emission = true;
    public Color startColor { get; set; } = Color.white;
    public EmissionModule emission => new EmissionModule(this);

    /// <summary>As in Unity, a handle: setting enabled on a copy writes through to the system.</summary>
    public struct EmissionModule
    {
        private readonly ParticleSystem _system;
        internal EmissionModule(ParticleSystem system) { _system = system; }
        public bool enabled { get => _system._emission; set => _system._emission = value; }
    }
}

/// <summary>Play does nothing: there is no sound.</summary>
public sealed class AudioSource : Behaviour
{
    public void Play() { }
}

public static class AudioListener
{
    public static float volume { get; set; } = 1;
}

public class Texture : Object
{
    public int width { get; protected set; }
    public int height { get; protected set; }
}

public sealed class RenderTexture : Texture
{
    public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    public bool Create() => true;
}

/// <summary>RGBA pixels, bottom row first as in Unity. ReadPixels reads the (blank, opaque black) screen.</summary>
public sealed class Texture2D : Texture
{
    private readonly byte[] _pixels;

    public Texture2D(int width, int height)
    {
        this.width = width;
        this.height = height;
        _pixels = new byte[width * height * 4];
    }

    public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
    {
        for (int y = Math.Max(destY, 0); y < Math.Min(destY + (int)source.height, height); y++)
            for (int x = Math.Max(destX, 0); x < Math.Min(destX + (int)source.width, width); x++)
                _pixels[(y * width + x) * 4 + 3] = 255;
    }

    public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

    /// <summary>A valid 8-bit RGBA PNG of the pixels.</summary>
    public byte[] EncodeToPNG()
    {
        var data = new MemoryStream();
        using (var z = new ZLibStream(data, CompressionLevel.Fastest, true))
            for (int y = height - 1; y >= 0; y--)
            {
                z.WriteByte(0);
                z.Write(_pixels, y * width * 4, width * 4);
            }
        var png = new MemoryStream();
        png.Write([137, 80, 78, 71, 13, 10, 26, 10]);
        Chunk(png, "IHDR", [.. BigEndian((uint)width), .. BigEndian((uint)height), 8, 6, 0, 0, 0]);
        Chunk(png, "IDAT", data.ToArray());
        Chunk(png, "IEND", []);
        return png.ToArray();
    }

    private static void Chunk(Stream s, string type, byte[] data)
    {
        byte[] body = [.. Encoding.ASCII.GetBytes(type), .. data];
        uint crc = 0xFFFFFFFF;
        foreach (var b in body)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
        s.Write([.. BigEndian((uint)data.Length), .. body, .. BigEndian(~crc)]);
    }

    private static byte[] BigEndian(uint v) => [(byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v];
}
