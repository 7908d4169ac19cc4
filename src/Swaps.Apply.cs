using System.Collections.Generic;
using Actors.Enemies;

namespace Arachnophobia;

internal static partial class Swaps
{
    /// <summary>Gives the target's record the donor's look; false, with the look left as it is, when either kind is missing.</summary>
    private static bool Apply(Swap s, Dictionary<EEnemy, EnemyData> byName, string why)
    {
        if (!byName.TryGetValue(s.Target, out var target) || !byName.TryGetValue(s.Donor, out var donor))
        {
            Plugin.Logger.LogError($"{why}: {s.Target} or {s.Donor} is not in the enemy data");
            return false;
        }

        // Only a record not seen before is read, since one seen already may hold the donor's look.
        // Data is stored last, so a throw half way leaves the record to be read again next time.
        if (s.Data != target)
        {
            s.Original = Look.Read(target);
            s.Replaced = Fit(s, donor);
            Keep(s.Replaced.Material, s.Replaced.Animation);
            s.Data = target;
        }
        s.Replaced.Write(target);
        s.Applied = true;
        return true;
    }
}
