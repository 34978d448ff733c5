// Stand-in for ServerSync: it keeps what the plugin hands it (entries, locking entry, versions) and sends nothing,
// since the game's network sync is not rebuilt.
using System.Collections.Generic;
using BepInEx.Configuration;

namespace ServerSync
{
    public class SyncedConfigEntryBase
    {
        public readonly ConfigEntryBase BaseConfig;
        public bool SynchronizedConfig;

        public SyncedConfigEntryBase(ConfigEntryBase baseConfig)
        {
            BaseConfig = baseConfig;
        }
    }

    public class SyncedConfigEntry<T> : SyncedConfigEntryBase
    {
        public SyncedConfigEntry(ConfigEntry<T> sourceConfig) : base(sourceConfig)
        {
        }
    }

    public class ConfigSync
    {
        public static readonly List<ConfigSync> Instances = new();

        public readonly string Name;
        public string DisplayName = "";
        public string CurrentVersion = "";
        public string MinimumRequiredVersion = "";
        public readonly List<SyncedConfigEntryBase> Entries = new();
        public ConfigEntryBase LockingConfigEntry;

        public ConfigSync(string name)
        {
            Name = name;
            Instances.Add(this);
        }

        public SyncedConfigEntry<T> AddConfigEntry<T>(ConfigEntry<T> configEntry)
        {
            SyncedConfigEntry<T> syncedEntry = new(configEntry);
            Entries.Add(syncedEntry);
            return syncedEntry;
        }

        public void AddLockingConfigEntry<T>(ConfigEntry<T> lockingConfig)
        {
            // ServerSync uses this entry to decide whether clients without admin rights may change
            // synchronized values; this stub only stores it.
            LockingConfigEntry = lockingConfig;
        }
    }
}
