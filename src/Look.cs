/*
 * Copies eight drawing and sizing fields out of an EnemyData record and back in, so a whole look
 * can be saved, replaced and restored as one value. Read builds a snapshot, and Write puts every
 * field back onto the given record. Being a struct, a Look is copied on assignment, so later field
 * writes to the record leave a saved Look unchanged.
 */
using UnityEngine;

namespace Arachnophobia;

/// <summary>The parts of <see cref="EnemyData"/> that decide how an enemy is drawn and sized.</summary>
internal struct Look
{
    public Material Material;
    public AnimatedMeshScriptableObject Animation;
    public Vector3 RendererOffset;
    public Vector3 RendererRotation;
    public float RendererScale;
    public float ColliderRadius;
    public float OverrideHeight;
    public Vector3 ColliderCenter;

    public static Look Read(EnemyData d) => new()
    {
        Material = d.material,
        Animation = d.animation,
        RendererOffset = d.rendererOffset,
        RendererRotation = d.rendererRotationOffset,
        RendererScale = d.rendererScale,
        ColliderRadius = d.colliderRadius,
        OverrideHeight = d.overrideHeight,
        ColliderCenter = d.colliderCenter,
    };

    /// <summary>
    /// Writes all eight fields, so writing a Look read from the same record restores that record
    /// exactly.
    /// </summary>
    public void Write(EnemyData d)
    {
        d.material = Material;
        d.animation = Animation;
        d.rendererOffset = RendererOffset;
        d.rendererRotationOffset = RendererRotation;
        d.rendererScale = RendererScale;
        d.colliderRadius = ColliderRadius;
        d.overrideHeight = OverrideHeight;
        d.colliderCenter = ColliderCenter;
    }
}
