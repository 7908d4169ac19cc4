// Stand-in for the BepInEx loader (not rebuilt): only what the plug-in and the example call.
using System;
using System.Collections.Generic;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin(string guid, string name, string version) : Attribute
    {
        public string Name { get; } = name;
    }
}

namespace BepInEx.Unity.IL2CPP
{
    public abstract class BasePlugin
    {
        public ManualLogSource Log { get; }
        public ConfigFile Config { get; } = new();

        protected BasePlugin() => Log = new ManualLogSource(GetType().GetCustomAttribute<BepInPlugin>().Name);

        public abstract void Load();
    }
}

namespace BepInEx.Logging
{
    /// <summary>Writes each line to the console with its level and the plug-in's name.</summary>
    public class ManualLogSource(string sourceName)
    {
        public void LogInfo(object data) => Console.WriteLine($"[Info   :{sourceName}] {data}");
        public void LogError(object data) => Console.WriteLine($"[Error  :{sourceName}] {data}");
    }
}

namespace BepInEx.Configuration
{
    /// <summary>Settings held in memory; binding a section and key again gives back the same entry.</summary>
    public class ConfigFile
    {
        private readonly Dictionary<(string, string), object> entries = new();

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            if (!entries.TryGetValue((section, key), out var entry))
                entries[(section, key)] = entry = new ConfigEntry<T>(defaultValue, description);
            return (ConfigEntry<T>)entry;
        }
    }

    public class ConfigEntry<T>(T defaultValue, string description)
    {
        private T current = defaultValue;

        public string Description { get; } = description;
        public event EventHandler SettingChanged;

        /// <summary>Raises SettingChanged when the value changes.</summary>
        public T Value
        {
            get => current;
            set
            {
                if (EqualityComparer<T>.Default.Equals(current, value))
                    return;
                current = value;
                SettingChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
