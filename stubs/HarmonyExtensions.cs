// Stand-in for the one call of the loader's own Harmony build that the real Lib.Harmony package lacks.
using System;

namespace HarmonyLib;

public static class HarmonyExtensions
{
    extension(Harmony)
    {
        /// <summary>A Harmony with the given id that patches the annotated methods of the type.</summary>
        public static Harmony CreateAndPatchAll(Type type, string harmonyInstanceId)
        {
            var harmony = new Harmony(harmonyInstanceId);
            harmony.CreateClassProcessor(type).Patch();
            return harmony;
        }
    }
}
