using System;
using System.Collections.Generic;
using Actors.Enemies;
using UnityEngine;

namespace Arachnophobia;

internal static partial class Swaps
{
    public static readonly Swap[] All =
    [
        new(EEnemy.DesertScorpion, EEnemy.Spider),
        new(EEnemy.ScorpionMiniboss, EEnemy.Spider, red: true),
        new(EEnemy.ExplodingForestSpider, EEnemy.Eyeballer),
        new(EEnemy.CochinConvoy, EEnemy.RollerSnake),
    ];

    private static readonly string[] TextureSlots = ["_AlbedoMap", "_MainTex", "_EmissionMap", "_DissolveMap"];

    public static bool Tried;

    /// <summary>Brings every target back to its own look when the setting is off, and the donor's look when it is on.</summary>
    public static void Refresh(string why)
    {
        Tried = true;
        var dm = DataManager.Instance;
        if (dm == null || dm.unsortedEnemies == null)
        {
            Plugin.Logger.LogInfo($"{why}: enemy data not loaded yet");
            // Cleared again so the first enemy built still triggers a Refresh once the data
            // exists.
            Tried = false;
            return;
        }

        // First record per kind.
        var byName = new Dictionary<EEnemy, EnemyData>();
        for (int i = 0; i < dm.unsortedEnemies.Count; i++)
        {
            EnemyData ed = dm.unsortedEnemies[i];
            if (ed != null && !byName.ContainsKey(ed.enemyName))
                byName[ed.enemyName] = ed;
        }

        int shown = 0;
        foreach (var s in All)
        {
            try
            {
                // A failed target does not stop the others, it keeps the look it has.
                shown += (Plugin.Enabled.Value ? Apply(s, byName, why) : Revert(s)) ? 1 : 0;
            }
            catch (Exception e)
            {
                Plugin.Logger.LogError($"{why}: {s.Target}: {e}");
            }
        }
        Plugin.Logger.LogInfo($"{why}: {(Plugin.Enabled.Value ? "replaced" : "restored")} {shown} of {All.Length} enemy looks");
    }

    private static bool Revert(Swap s)
    {
        // Without a stored record or an applied swap there is nothing to restore.
        if (s.Data == null || !s.Applied)
            return false;
        s.Original.Write(s.Data);
        s.Applied = false;
        return true;
    }

    /// <summary>
    /// Copies the donor's mesh, material and placing offsets onto the target and scales it to the same size.
    /// </summary>
    private static Look Fit(Swap s, EnemyData donor)
    {
        var o = s.Original;
        var ts = Measure(o.Animation, o.RendererRotation);
        var ds = Measure(donor.animation, donor.rendererRotationOffset);
        // Scale factor from width alone, e.g. target width 2 and donor width 0.5 give k = 4, the
        // donor drawn 4 times larger.
        float k = ts.Width / ds.Width;

        // Where the target's box sits in terms of its feet position.
        float centerX = o.RendererOffset.x + ts.Center.x;
        float centerZ = o.RendererOffset.z + ts.Center.z;
        // Height of the bottom of the target's box above its feet (below them where negative), so the
        // donor's bottom can be set to the same spot.
        float bottom = o.RendererOffset.y + ts.Center.y - ts.Extents.y;

        var look = new Look
        {
            Material = s.Red ? RedCopy(donor.material) : donor.material,
            Animation = donor.animation,
            RendererRotation = donor.rendererRotationOffset,
            RendererOffset = new Vector3(
                centerX / k - ds.Center.x,
                bottom / k - (ds.Center.y - ds.Extents.y),
                centerZ / k - ds.Center.z),
            RendererScale = o.RendererScale * k,
            ColliderRadius = o.ColliderRadius / k,
            ColliderCenter = o.ColliderCenter / k,
            OverrideHeight = (o.OverrideHeight > 0 ? o.OverrideHeight : ts.Height) / k,
        };
        Plugin.Logger.LogInfo($"{s.Target}: {ts} -> {s.Donor}{(s.Red ? " (red)" : "")} {ds}, drawn {k:0.###}x larger");
        return look;
    }

    /// <summary>
    /// Keeps the borrowed material, its textures, the animation and its meshes from being unloaded as unused assets.
    /// </summary>
    private static void Keep(Material mat, AnimatedMeshScriptableObject anim)
    {
        // Each asset is flagged on its own; flagging the material alone does not keep its textures
        // or the mesh frames.
        Keep(mat);
        foreach (var slot in TextureSlots)
            if (mat != null && mat.HasProperty(slot))
                Keep(mat.GetTexture(slot));
        Keep(anim);
        for (int a = 0; anim != null && a < anim.Animations.Count; a++)
        {
            var frames = anim.Animations[a].Meshes;
            for (int i = 0; i < frames.Count; i++)
                Keep(frames[i]);
        }
    }

    private static void Keep(UnityEngine.Object o)
    {
        if (o != null)
            o.hideFlags |= HideFlags.DontUnloadUnusedAsset;
    }

    /// <summary>Bounds of the first frame of the mesh, rotated as the renderer shows it.</summary>
    public static Shape Measure(AnimatedMeshScriptableObject anim, Vector3 euler)
    {
        // Only the first frame of the first animation is measured, so the size ignores later
        // frames.
        var mesh = anim.Animations[0].Meshes[0];
        var b = mesh.bounds;
        var r = Matrix4x4.Rotate(Quaternion.Euler(euler));
        var e = b.extents;
        return new Shape
        {
            Center = r.MultiplyVector(b.center),
            Extents = new Vector3(
                Mathf.Abs(r.m00) * e.x + Mathf.Abs(r.m01) * e.y + Mathf.Abs(r.m02) * e.z,
                Mathf.Abs(r.m10) * e.x + Mathf.Abs(r.m11) * e.y + Mathf.Abs(r.m12) * e.z,
                Mathf.Abs(r.m20) * e.x + Mathf.Abs(r.m21) * e.y + Mathf.Abs(r.m22) * e.z),
        };
    }

    /// <summary>Red and green swapped in the albedo, returns a copy that leaves the donor's material alone.</summary>
    private static Material RedCopy(Material src)
    {
        var tex = src.GetTexture("_AlbedoMap") ?? src.mainTexture;

        // The source texture need not be readable from the CPU, so it is drawn into a render
        // texture first.
        var rt = RenderTexture.GetTemporary(tex.width, tex.height, 0, RenderTextureFormat.ARGB32);
        Graphics.Blit(tex, rt); // copies it into something ReadPixels can take
        var prev = RenderTexture.active;
        // ReadPixels reads from the active render texture.
        RenderTexture.active = rt;
        var copy = new Texture2D(tex.width, tex.height, TextureFormat.RGBA32, false);
        copy.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
        // The previous target is put back before the temporary one is released, so other rendering
        // is not left drawing into a freed texture.
        RenderTexture.active = prev;
        RenderTexture.ReleaseTemporary(rt);

        var px = copy.GetPixels32();
        for (int i = 0; i < px.Length; i++)
        {
            var c = px[i];
            (c.r, c.g) = (c.g, c.r);
            px[i] = c;
        }
        copy.SetPixels32(px);
        copy.filterMode = tex.filterMode;
        copy.wrapMode = tex.wrapMode;
        copy.Apply();
        copy.name = tex.name + " (red)";
        // Flagged so the copy survives unloading of unused assets while the material uses it.
        copy.hideFlags = HideFlags.DontUnloadUnusedAsset;

        // Copy of the material with the albedo pointed at the red texture.
        var mat = new Material(src);
        mat.name = src.name + " (red)";
        mat.SetTexture("_AlbedoMap", copy);
        // Both slots are set, so the red copy shows whichever of them the shader reads.
        mat.SetTexture("_MainTex", copy);
        mat.hideFlags = HideFlags.DontUnloadUnusedAsset;
        return mat;
    }
}
