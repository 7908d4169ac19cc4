using Actors.Enemies;
using UnityEngine;

namespace Arachnophobia;

/// <summary>
/// One enemy kind drawn with another kind's body; Target and Donor must be different kinds.
/// </summary>
internal sealed class Swap
{
    public readonly EEnemy Target;
    public readonly EEnemy Donor;
    public readonly bool Red;

    /// <summary>The target's own record in DataManager.</summary>
    public EnemyData Data;
    /// <summary>True while the target's record holds the donor's look.</summary>
    public bool Applied;
    /// <summary>The target's own look.</summary>
    public Look Original;
    /// <summary>The look the target is given.</summary>
    public Look Replaced;

    public Swap(EEnemy target, EEnemy donor, bool red = false)
    {
        Target = target;
        Donor = donor;
        Red = red;
    }
}
