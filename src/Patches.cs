using System;
using Assets.Scripts.Actors.Enemies;
using HarmonyLib;

namespace Arachnophobia;

/// <summary>Runs the swap once enemy data has loaded, and before an enemy is built if it has not run yet.</summary>
internal static class Patches
{
    [HarmonyPostfix]
    [HarmonyPatch(typeof(DataManager), nameof(DataManager.Load))]
    private static void AfterDataLoad() => Run("enemy data loaded");

    [HarmonyPrefix]
    [HarmonyPatch(typeof(Enemy), nameof(Enemy.InitEnemy))]
    private static void BeforeInitEnemy()
    {
        // Refresh sets Tried, so this runs at most once unless the data was not loaded yet.
        if (!Swaps.Tried)
            Run("first enemy");
    }

    private static void Run(string why)
    {
        // An exception escaping a patch would break the game's own loading or enemy setup.
        try
        {
            Swaps.Refresh(why);
        }
        catch (Exception e)
        {
            Plugin.Logger.LogError($"{why}: {e}");
        }
    }
}
