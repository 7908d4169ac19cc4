using System.Collections.Generic;
using Actors.Enemies;
using UnityEngine;

namespace Example;

/// <summary>Enemy records as the game loads them, each kind with its own mesh, material and albedo.</summary>
internal static class Records
{
    /// <summary>The four targets first, then the three donors; they differ in rotation, centre and height.</summary>
    public static List<EnemyData> All() =>
    [
        Make(EEnemy.DesertScorpion, new(0, 0.5f, 0.2f), new(1, 0.5f, 1.5f), new(0, 90, 0)),
        Make(EEnemy.ScorpionMiniboss, new(0, 0.8f, 0), new(1.6f, 0.8f, 2.4f), new(0, 90, 0), 1.5f, new(0, -0.2f, 0.1f)),
        Make(EEnemy.ExplodingForestSpider, new(0, 0.4f, 0), new(0.6f, 0.4f, 0.6f), new(0, 0, 0)),
        Make(EEnemy.CochinConvoy, new(0, 1, 0.5f), new(1.5f, 1, 3), new(0, 180, 0), 0.8f),
        Make(EEnemy.Spider, new(0, 0.3f, 0), new(0.5f, 0.3f, 0.5f), new(-90, 0, 0)),
        Make(EEnemy.Eyeballer, new(0, 0.6f, 0.1f), new(0.4f, 0.6f, 0.4f), new(0, 45, 0), 1.2f),
        Make(EEnemy.RollerSnake, new(0.2f, 0.3f, 0), new(2, 0.3f, 0.5f), new(0, -90, 0)),
    ];

    /// <summary>A record whose animation has two frames measuring the same, the first as given.</summary>
    private static EnemyData Make(EEnemy kind, Vector3 center, Vector3 extents, Vector3 rotation,
        float scale = 1, Vector3 offset = default)
    {
        var albedo = new Texture2D(2, 1, TextureFormat.RGBA32, false) { name = $"{kind} albedo" };
        albedo.SetPixels32([new Color32(200, 40, 10, 255), new Color32(30, 120, (byte)kind, 255)]);
        var material = new Material("_AlbedoMap", "_MainTex", "_EmissionMap") { name = $"{kind} material" };
        material.SetTexture("_AlbedoMap", albedo);
        material.SetTexture("_MainTex", albedo);
        var bounds = new Bounds { center = center, extents = extents };
        var animation = new AnimatedMeshScriptableObject { name = $"{kind} animation" };
        animation.Animations.Add(new MeshAnimation { Meshes = { new Mesh { bounds = bounds }, new Mesh { bounds = bounds } } });
        return new EnemyData
        {
            name = kind.ToString(), enemyName = kind, material = material, animation = animation,
            rendererOffset = offset, rendererRotationOffset = rotation, rendererScale = scale,
            colliderRadius = 0.5f * scale, colliderCenter = new(0, extents.y, 0), overrideHeight = 0,
        };
    }
}
