using UnityEngine;

namespace Arachnophobia;

/// <summary>Size of a mesh once it is rotated and placed, taken from the bounds the mesh stores anyway (nothing touches the vertex buffer).</summary>
internal struct Shape
{
    /// <summary>Centre of the mesh's box, already rotated.</summary>
    public Vector3 Center;
    /// <summary>
    /// Half size of the rotated box along world X, Y and Z, always non-negative.
    /// </summary>
    public Vector3 Extents;

    /// <summary>Size along world Y.</summary>
    public float Height => 2f * Extents.y;
    /// <summary>Size along world X or Z, whichever the mesh is broader along.</summary>
    public float Width => 2f * Mathf.Max(Extents.x, Extents.z);

    /// <summary>
    /// Used in the log line that compares target and donor sizes.
    /// </summary>
    public override string ToString() => $"w={Width:0.###} h={Height:0.###}";
}
