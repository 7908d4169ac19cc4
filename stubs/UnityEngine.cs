// Stand-in for the Unity engine (not rebuilt): only what the plug-in and the example call. The rotation
// math is real, and textures hold pixels in memory that Blit and ReadPixels copy; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

[Flags]
public enum HideFlags { DontUnloadUnusedAsset = 32 }
public enum TextureFormat { RGBA32 }
public enum RenderTextureFormat { ARGB32 }
public enum FilterMode { Point }
public enum TextureWrapMode { Repeat }

public class Object
{
    public string name { get; set; }
    public HideFlags hideFlags { get; set; }
}

public class ScriptableObject : Object;

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;

    public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
    public override string ToString() => $"({x:0.###}, {y:0.###}, {z:0.###})";
}

public struct Quaternion(float x, float y, float z, float w)
{
    public float x = x, y = y, z = z, w = w;

    /// <summary>Rotation by angles in degrees: around Z, then around X, then around Y.</summary>
    public static Quaternion Euler(Vector3 euler) =>
        Product(Product(Axis(0, 1, 0, euler.y), Axis(1, 0, 0, euler.x)), Axis(0, 0, 1, euler.z));

    private static Quaternion Axis(float ax, float ay, float az, float degrees)
    {
        float half = degrees * MathF.PI / 360f, sin = MathF.Sin(half);
        return new(ax * sin, ay * sin, az * sin, MathF.Cos(half));
    }

    /// <summary>The rotation b followed by a.</summary>
    private static Quaternion Product(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
}

/// <summary>Only the rotation part of the matrix, the one that MultiplyVector uses.</summary>
public struct Matrix4x4
{
    public float m00, m01, m02, m10, m11, m12, m20, m21, m22;

    public static Matrix4x4 Rotate(Quaternion q) => new()
    {
        m00 = 1 - 2 * (q.y * q.y + q.z * q.z), m01 = 2 * (q.x * q.y - q.z * q.w), m02 = 2 * (q.x * q.z + q.y * q.w),
        m10 = 2 * (q.x * q.y + q.z * q.w), m11 = 1 - 2 * (q.x * q.x + q.z * q.z), m12 = 2 * (q.y * q.z - q.x * q.w),
        m20 = 2 * (q.x * q.z - q.y * q.w), m21 = 2 * (q.y * q.z + q.x * q.w), m22 = 1 - 2 * (q.x * q.x + q.y * q.y),
    };

    public Vector3 MultiplyVector(Vector3 v) => new(
        m00 * v.x + m01 * v.y + m02 * v.z, m10 * v.x + m11 * v.y + m12 * v.z, m20 * v.x + m21 * v.y + m22 * v.z);
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
    public static float Max(float a, float b) => Math.Max(a, b);
}

public struct Bounds
{
    public Vector3 center, extents;
}

public class Mesh : Object
{
    public Bounds bounds { get; set; }
}

public struct Color32(byte r, byte g, byte b, byte a)
{
    public byte r = r, g = g, b = b, a = a;
}

public struct Rect(float x, float y, float width, float height)
{
    public float x = x, y = y, width = width, height = height;
}

public class Texture : Object
{
    internal Color32[] pixels;

    public int width { get; protected init; }
    public int height { get; protected init; }
    public FilterMode filterMode { get; set; }
    public TextureWrapMode wrapMode { get; set; }
}

public class Texture2D : Texture
{
    public Texture2D(int width, int height, TextureFormat format, bool mipChain)
    {
        this.width = width;
        this.height = height;
        pixels = new Color32[width * height];
    }

    /// <summary>Copies a block of the active render texture into this texture at the given spot.</summary>
    public void ReadPixels(Rect source, int destX, int destY)
    {
        var from = RenderTexture.active;
        for (int y = 0; y < (int)source.height; y++)
            for (int x = 0; x < (int)source.width; x++)
                pixels[(destY + y) * width + destX + x] = from.pixels[((int)source.y + y) * from.width + (int)source.x + x];
    }

    public Color32[] GetPixels32() => (Color32[])pixels.Clone();
    public void SetPixels32(Color32[] colors) => colors.CopyTo(pixels, 0);
    /// <summary>Would upload the pixels to the graphics card; here they are already where they are read.</summary>
    public void Apply() { }
}

public class RenderTexture : Texture
{
    public static RenderTexture active { get; set; }

    public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) =>
        new() { width = width, height = height, pixels = new Color32[width * height] };

    /// <summary>Frees the pixels, so a texture read after its release fails.</summary>
    public static void ReleaseTemporary(RenderTexture temp) => temp.pixels = null;
}

public static class Graphics
{
    /// <summary>Draws the source over the whole destination, nearest pixel.</summary>
    public static void Blit(Texture source, RenderTexture dest)
    {
        for (int y = 0; y < dest.height; y++)
            for (int x = 0; x < dest.width; x++)
                dest.pixels[y * dest.width + x] =
                    source.pixels[y * source.height / dest.height * source.width + x * source.width / dest.width];
    }
}

public class Material : Object
{
    private readonly Dictionary<string, Texture> textures;

    /// <summary>A material whose shader has these texture slots, each empty.</summary>
    public Material(params string[] slots) => textures = slots.ToDictionary(slot => slot, _ => (Texture)null);

    public Material(Material source)
    {
        name = source.name;
        textures = new(source.textures);
    }

    public Texture mainTexture => GetTexture("_MainTex");

    public bool HasProperty(string name) => textures.ContainsKey(name);
    public Texture GetTexture(string name) => textures.GetValueOrDefault(name);
    public void SetTexture(string name, Texture value) => textures[name] = value;
}
