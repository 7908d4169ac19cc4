/*
 * Registers the plugin, binds the Enabled setting and applies the Harmony patches declared in
 * Patches. Changing the setting at runtime reruns the swap refresh at once, which restores or
 * replaces the looks. Logger and Enabled are static so the patch and swap code can read them.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using BepInEx.Unity.IL2CPP;
using HarmonyLib;

namespace Arachnophobia;

[BepInPlugin(Guid, "Arachnophobia", "1.0.0")]
public class Plugin : BasePlugin
{
    public const string Guid = "bridavo.arachnophobia";

    internal static ManualLogSource Logger;
    internal static ConfigEntry<bool> Enabled;

    public override void Load()
    {
        // Set first, because the patches and the refresh log through it.
        Logger = Log;

        Enabled = Config.Bind(
            "General", "Enabled", true,
            "Show the desert scorpions, the scorpion miniboss and the exploding forest spiders as other "
            + "creatures. Only the look changes: hitboxes, attacks and stats stay the same.");
        Enabled.SettingChanged += OnEnabledChanged;

        Harmony.CreateAndPatchAll(typeof(Patches), Guid);
        Logger.LogInfo($"Loaded (enabled={Enabled.Value})");
    }

    private static void OnEnabledChanged(object sender, System.EventArgs args) => Swaps.Refresh("setting changed");
}
