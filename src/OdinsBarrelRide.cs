/*
 * Adds two rideable water vehicles and tunes their ship physics from settings that a server can
 * synchronize to clients. Awake binds a lock toggle and one group of float settings per vehicle,
 * registers each entry with ServerSync, registers both build pieces from an asset bundle, and last
 * applies every Harmony patch in the assembly. After that, each time a Ship runs its own Awake,
 * the postfix checks the object's name and copies the matching group of settings into that ship's
 * physics fields through static getters. The entries are static, so every ship of one kind reads
 * the same shared values at the moment it wakes.
 */
using System.Reflection;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using ServerSync;
using UnityEngine;

namespace OdinsBarrelRide
{
    /// <summary>
    /// BepInEx loads this plugin under ModGUID. The same GUID is reused as the Harmony instance id
    /// in Awake.
    /// </summary>
    [BepInPlugin(ModGUID, ModName, ModVersion)]
    public class OdinsBarrelRide : BaseUnityPlugin
    {
        private const string ModName = "OdinsBarrelRide";
        private const string ModVersion = "1.1.1";
        private const string ModGUID = "org.bepinex.plugins.odinsbarrelride";

        /// <summary>
        /// Shared by every config call below. CurrentVersion and MinimumRequiredVersion are both
        /// ModVersion, so the minimum version ServerSync checks a peer against is this same
        /// release.
        /// </summary>
        private static readonly ConfigSync configSync = new(ModName) { DisplayName = ModName, CurrentVersion = ModVersion, MinimumRequiredVersion = ModVersion };

        /// <summary>
        /// Bound first in Awake and handed to ServerSync as the locking entry. Its default is On,
        /// so a fresh install starts locked.
        /// </summary>
        private static ConfigEntry<Toggle> serverConfigLocked = null!;

        /// <summary>
        /// The explicit values give On the integer 1 and Off the integer 0. Because the enum is the
        /// entry's type, the config file stores the member name, not the number.
        /// </summary>
        enum Toggle
        {
            On = 1,
            Off = 0,
        }

        // Barrel configuration
        private static ConfigEntry<float> BarrelRideForce = null!;
        /// <summary>
        /// Each Barrel field stays null until Awake binds it. The getters below read .Value, so
        /// calling one before Awake would dereference null. The Harmony patch is applied only at
        /// the end of Awake, which keeps the Ship postfix from running before these are set.
        /// </summary>
        private static ConfigEntry<float> BarrelRideForceDistance = null!;
        private static ConfigEntry<float> BarrelRideDamping = null!;
        private static ConfigEntry<float> BarrelRideDampingSideway = null!;
        private static ConfigEntry<float> BarrelRideDampingForward = null!;
        private static ConfigEntry<float> BarrelRideAngularDamping = null!;
        private static ConfigEntry<float> BarrelRideRudderSpeed = null!;
        private static ConfigEntry<float> BarrelRideSteerForce = null!;
        private static ConfigEntry<float> BarrelRideSteerForceOffset = null!;
        private static ConfigEntry<float> BarrelRideBackwardForce = null!;
        private static ConfigEntry<float> BarrelRideRudderRotationMax = null!;
        private static ConfigEntry<float> BarrelRideSailForceFactor = null!;
        private static ConfigEntry<float> BarrelRideSailForceOffset = null!;
        private static ConfigEntry<float> BarrelRideWaterImpactDamage = null!;
        private static ConfigEntry<float> BarrelRideMinWaterImpactForce = null!;
        private static ConfigEntry<float> BarrelRideUpsideDownDamage = null!;
        private static ConfigEntry<float> BarrelRideUpsideDownInterval = null!;
        private static ConfigEntry<float> BarrelRideDisableLevel = null!;
        private static ConfigEntry<float> BarrelRideWaterLevelOffset = null!;

        // Duck configuration
        private static ConfigEntry<float> DuckRideForce = null!;
        private static ConfigEntry<float> DuckRideForceDistance = null!;
        private static ConfigEntry<float> DuckRideDamping = null!;
        private static ConfigEntry<float> DuckRideDampingSideway = null!;
        private static ConfigEntry<float> DuckRideDampingForward = null!;
        private static ConfigEntry<float> DuckRideAngularDamping = null!;
        private static ConfigEntry<float> DuckRideRudderSpeed = null!;
        private static ConfigEntry<float> DuckRideSteerForce = null!;
        private static ConfigEntry<float> DuckRideSteerForceOffset = null!;
        private static ConfigEntry<float> DuckRideBackwardForce = null!;
        private static ConfigEntry<float> DuckRideRudderRotationMax = null!;
        private static ConfigEntry<float> DuckRideSailForceFactor = null!;
        private static ConfigEntry<float> DuckRideSailForceOffset = null!;
        private static ConfigEntry<float> DuckRideWaterImpactDamage = null!;
        private static ConfigEntry<float> DuckRideMinWaterImpactForce = null!;
        private static ConfigEntry<float> DuckRideUpsideDownDamage = null!;
        private static ConfigEntry<float> DuckRideUpsideDownInterval = null!;
        private static ConfigEntry<float> DuckRideDisableLevel = null!;
        private static ConfigEntry<float> DuckRideWaterLevelOffset = null!;

        /// <summary>
        /// Binds the entry in BepInEx's config file under section group and key name, then
        /// registers it with configSync. On a client, the server can then override the value when
        /// SynchronizedConfig is true. Every call in this file leaves synchronizedSetting at its
        /// default of true, so all settings here follow the server. The bound entry is returned so
        /// callers can keep it in a static field and read .Value later.
        /// </summary>
        private ConfigEntry<T> config<T>(string group, string name, T value, ConfigDescription description, bool synchronizedSetting = true)
        {
            ConfigEntry<T> configEntry = base.Config.Bind(group, name, value, description);

            SyncedConfigEntry<T> syncedConfigEntry = configSync.AddConfigEntry(configEntry);
            syncedConfigEntry.SynchronizedConfig = synchronizedSetting;

            return configEntry;
        }

        /// <summary>
        /// Convenience overload for plain text. It wraps the string in a ConfigDescription with no
        /// acceptable-value range, so values bound through it are not limited to any range.
        /// </summary>
        private ConfigEntry<T> config<T>(string group, string name, T value, string description, bool synchronizedSetting = true) => config(group, name, value, new ConfigDescription(description), synchronizedSetting);

        /// <summary>
        /// The order of steps matters. Config entries must be bound before PatchAll, because the
        /// Ship postfix reads them as soon as any ship wakes. The lock entry must be registered
        /// before the others so ServerSync knows which entry controls locking.
        /// </summary>
        private void Awake()
        {
            // The section name starts with "1 - " so it sorts ahead of the vehicle sections in the
            // config file.
            serverConfigLocked = config("1 - General", "Lock Configuration", Toggle.On, "If on, the configuration is locked and can be changed by server admins only.");
            // Marks this toggle as the one ServerSync uses to decide whether local edits to
            // synchronized entries are allowed.
            configSync.AddLockingConfigEntry(serverConfigLocked);

            // Barrel configuration
            BarrelRideForce = config("Barrel Ride - Movement", "Buoyancy Force", 0.45f, new ConfigDescription("The upward buoyancy force applied to keep the barrel afloat. (Raft: 0.5)", new AcceptableValueRange<float>(0.1f, 5f)));
            // Each Barrel entry passes an AcceptableValueRange, and BepInEx clamps stored values
            // to that range. For example, a Force Distance of 12 in the file ends up as 10. The
            // defaults all sit inside their ranges, and the "(Raft: …)" notes in the descriptions
            // are only user-facing text.
            BarrelRideForceDistance = config("Barrel Ride - Movement", "Force Distance", 1.8f, new ConfigDescription("The distance range over which buoyancy force is applied. (Raft: 2.0)", new AcceptableValueRange<float>(0.1f, 10f)));
            BarrelRideDamping = config("Barrel Ride - Movement", "Vertical Damping", 0.055f, new ConfigDescription("Reduces vertical bobbing motion. (Raft: 0.05)", new AcceptableValueRange<float>(0.01f, 1f)));
            BarrelRideDampingSideway = config("Barrel Ride - Movement", "Sideways Damping", 0.11f, new ConfigDescription("Reduces side-to-side drift. (Raft: 0.1)", new AcceptableValueRange<float>(0.01f, 1f)));
            BarrelRideDampingForward = config("Barrel Ride - Movement", "Forward Damping", 0.006f, new ConfigDescription("Reduces forward/backward momentum loss. (Raft: 0.005)", new AcceptableValueRange<float>(0.001f, 0.5f)));
            BarrelRideAngularDamping = config("Barrel Ride - Movement", "Rotation Damping", 0.05f, new ConfigDescription("Reduces spinning/rotation. (Raft: 0.05)", new AcceptableValueRange<float>(0.001f, 0.5f)));
            BarrelRideRudderSpeed = config("Barrel Ride - Steering", "Rudder Turn Speed", 0.9f, new ConfigDescription("How quickly the rudder responds to steering input. (Raft: 1.0)", new AcceptableValueRange<float>(0.1f, 3f)));
            BarrelRideSteerForce = config("Barrel Ride - Steering", "Steering Force", 0.28f, new ConfigDescription("The strength of directional steering when paddling. (Raft: 0.3)", new AcceptableValueRange<float>(0.1f, 2f)));
            // The range -20 to 5 allows both negative and positive offsets. The default of -2.3 is
            // copied unchanged into the ship's m_stearForceOffset.
            BarrelRideSteerForceOffset = config("Barrel Ride - Steering", "Steering Point Offset", -2.3f, new ConfigDescription("Where steering force is applied relative to center. (Raft: -2.5)", new AcceptableValueRange<float>(-20f, 5f)));
            BarrelRideBackwardForce = config("Barrel Ride - Steering", "Paddle Force", 48f, new ConfigDescription("Force applied when paddling forward/backward. (Raft: 50)", new AcceptableValueRange<float>(10f, 200f)));
            BarrelRideRudderRotationMax = config("Barrel Ride - Steering", "Max Rudder Angle", 42f, new ConfigDescription("Maximum rudder rotation angle in degrees. (Raft: 45)", new AcceptableValueRange<float>(10f, 90f)));
            BarrelRideSailForceFactor = config("Barrel Ride - Sailing", "Sail Force Multiplier", 0.04f, new ConfigDescription("Wind force multiplier when sail is deployed. (Raft: 0.05)", new AcceptableValueRange<float>(0.01f, 1f)));
            BarrelRideSailForceOffset = config("Barrel Ride - Sailing", "Sail Height Offset", 0.4f, new ConfigDescription("Height where wind force is applied. (Raft: 0.5)", new AcceptableValueRange<float>(-5f, 10f)));
            BarrelRideWaterImpactDamage = config("Barrel Ride - Damage", "Wave Impact Damage", 10f, new ConfigDescription("Damage taken from large wave impacts. (Raft: 10)", new AcceptableValueRange<float>(0f, 50f)));
            BarrelRideMinWaterImpactForce = config("Barrel Ride - Damage", "Impact Damage Threshold", 3f, new ConfigDescription("Minimum impact force required to trigger wave damage. (Raft: 3)", new AcceptableValueRange<float>(0.5f, 10f)));
            BarrelRideUpsideDownDamage = config("Barrel Ride - Damage", "Capsized Damage", 20f, new ConfigDescription("Damage per tick when barrel is upside down. (Raft: 20)", new AcceptableValueRange<float>(0f, 100f)));
            BarrelRideUpsideDownInterval = config("Barrel Ride - Damage", "Capsized Damage Interval", 1f, new ConfigDescription("Seconds between capsize damage ticks. (Raft: 1)", new AcceptableValueRange<float>(0.1f, 5f)));
            // This range tops out at 0, so the cutoff can only be at or below zero, between -2 and
            // 0.
            BarrelRideDisableLevel = config("Barrel Ride - Advanced", "Flotation Cutoff", -0.5f, new ConfigDescription("How far below water before physics disable. (Raft: -0.5)", new AcceptableValueRange<float>(-2f, 0f)));
            // A range of -2 to 2 admits a negative offset as well. The default here is 1.5, while
            // the Duck default is 1.6.
            BarrelRideWaterLevelOffset = config("Barrel Ride - Advanced", "Water Level Offset", 1.5f, new ConfigDescription("Vertical offset for water level detection. (Raft: 1.5)", new AcceptableValueRange<float>(-2f, 2f)));

            // Duck configuration
            DuckRideForce = config("Duck Ride - Movement", "Buoyancy Force", 0.42f, new ConfigDescription("The upward buoyancy force. Ducks are naturally buoyant! (Raft: 0.5, Barrel: 0.45)", new AcceptableValueRange<float>(0.1f, 5f)));
            // Same keys and ranges as the Barrel group, but under "Duck Ride - …" sections, so the
            // two groups are separate entries that can be changed independently. Only the defaults
            // differ; for example, Buoyancy Force defaults to 0.42 here and 0.45 for the barrel.
            DuckRideForceDistance = config("Duck Ride - Movement", "Force Distance", 1.6f, new ConfigDescription("Buoyancy range. Ducks respond quickly to waves. (Raft: 2.0, Barrel: 1.8)", new AcceptableValueRange<float>(0.1f, 10f)));
            DuckRideDamping = config("Duck Ride - Movement", "Vertical Damping", 0.045f, new ConfigDescription("Reduces vertical bobbing. Ducks bob more freely. (Raft: 0.05, Barrel: 0.055)", new AcceptableValueRange<float>(0.01f, 1f)));
            DuckRideDampingSideway = config("Duck Ride - Movement", "Sideways Damping", 0.08f, new ConfigDescription("Reduces side drift. Ducks are nimbler laterally. (Raft: 0.1, Barrel: 0.11)", new AcceptableValueRange<float>(0.01f, 1f)));
            DuckRideDampingForward = config("Duck Ride - Movement", "Forward Damping", 0.004f, new ConfigDescription("Forward momentum loss. Ducks glide smoothly. (Raft: 0.005, Barrel: 0.006)", new AcceptableValueRange<float>(0.001f, 0.5f)));
            DuckRideAngularDamping = config("Duck Ride - Movement", "Rotation Damping", 0.04f, new ConfigDescription("Rotation resistance. Ducks are stable but agile. (Raft: 0.05, Barrel: 0.05)", new AcceptableValueRange<float>(0.001f, 0.5f)));
            DuckRideRudderSpeed = config("Duck Ride - Steering", "Rudder Turn Speed", 1.1f, new ConfigDescription("Steering response. Ducks are agile swimmers! (Raft: 1.0, Barrel: 0.9)", new AcceptableValueRange<float>(0.1f, 3f)));
            DuckRideSteerForce = config("Duck Ride - Steering", "Steering Force", 0.32f, new ConfigDescription("Turning strength. Ducks turn gracefully. (Raft: 0.3, Barrel: 0.28)", new AcceptableValueRange<float>(0.1f, 2f)));
            DuckRideSteerForceOffset = config("Duck Ride - Steering", "Steering Point Offset", -2.2f, new ConfigDescription("Steering pivot. Ducks steer from their tail. (Raft: -2.5, Barrel: -2.3)", new AcceptableValueRange<float>(-20f, 5f)));
            DuckRideBackwardForce = config("Duck Ride - Steering", "Paddle Force", 45f, new ConfigDescription("Paddle power. Webbed feet are efficient! (Raft: 50, Barrel: 48)", new AcceptableValueRange<float>(10f, 200f)));
            // The Duck default of 48 is above the barrel's 42, while the allowed range of 10 to 90
            // is the same for both.
            DuckRideRudderRotationMax = config("Duck Ride - Steering", "Max Rudder Angle", 48f, new ConfigDescription("Max turn angle. Ducks can make tight turns. (Raft: 45, Barrel: 42)", new AcceptableValueRange<float>(10f, 90f)));
            DuckRideSailForceFactor = config("Duck Ride - Sailing", "Sail Force Multiplier", 0.035f, new ConfigDescription("Wind force. Smaller sail than barrel. (Raft: 0.05, Barrel: 0.04)", new AcceptableValueRange<float>(0.01f, 1f)));
            DuckRideSailForceOffset = config("Duck Ride - Sailing", "Sail Height Offset", 0.35f, new ConfigDescription("Sail height. Lower center of gravity. (Raft: 0.5, Barrel: 0.4)", new AcceptableValueRange<float>(-5f, 10f)));
            DuckRideWaterImpactDamage = config("Duck Ride - Damage", "Wave Impact Damage", 8f, new ConfigDescription("Wave damage. Ducks are flexible! (Raft: 10, Barrel: 10)", new AcceptableValueRange<float>(0f, 50f)));
            DuckRideMinWaterImpactForce = config("Duck Ride - Damage", "Impact Damage Threshold", 3.2f, new ConfigDescription("Impact threshold. Ducks handle waves better. (Raft: 3, Barrel: 3)", new AcceptableValueRange<float>(0.5f, 10f)));
            DuckRideUpsideDownDamage = config("Duck Ride - Damage", "Capsized Damage", 18f, new ConfigDescription("Capsize damage. Rubber ducks are resilient! (Raft: 20, Barrel: 20)", new AcceptableValueRange<float>(0f, 100f)));
            DuckRideUpsideDownInterval = config("Duck Ride - Damage", "Capsized Damage Interval", 1.1f, new ConfigDescription("Capsize damage rate. Easier to right. (Raft: 1, Barrel: 1)", new AcceptableValueRange<float>(0.1f, 5f)));
            DuckRideDisableLevel = config("Duck Ride - Advanced", "Flotation Cutoff", -0.5f, new ConfigDescription("Physics cutoff depth. (Raft: -0.5, Barrel: -0.5)", new AcceptableValueRange<float>(-2f, 0f)));
            DuckRideWaterLevelOffset = config("Duck Ride - Advanced", "Water Level Offset", 1.6f, new ConfigDescription("Water level offset. Ducks sit on top. (Raft: 1.5, Barrel: 1.5)", new AcceptableValueRange<float>(-2f, 2f)));

            // Register Barrel piece
            global::PieceManager.BuildPiece barrelPiecePrefab = new(global::PieceManager.PiecePrefabManager.RegisterAssetBundle("barrelwhip", "assets"), "OdinsBarrelRide");
            // The barrel piece is built from prefab "OdinsBarrelRide" in bundle "barrelwhip",
            // loaded from the "assets" location. That prefab name is the same text the Ship
            // postfix searches for in spawned object names, so renaming one without the other
            // stops the settings from being applied.
            barrelPiecePrefab.Name.English("Odins Barrel Ride");
            barrelPiecePrefab.Description.English("Ride or Die! A seaworthy barrel for the adventurous Viking");
            // The cost is 20 Wood and 4 LeatherScraps. The third argument is passed as true for
            // every requirement in this file.
            barrelPiecePrefab.RequiredItems.Add("Wood", 20, true);
            barrelPiecePrefab.RequiredItems.Add("LeatherScraps", 4, true);
            // Building needs a Workbench, and the piece appears under the Misc category.
            barrelPiecePrefab.Crafting.Set(global::PieceManager.CraftingTable.Workbench);
            barrelPiecePrefab.Category.Set(global::PieceManager.BuildPieceCategory.Misc);

            // Register Duck piece
            global::PieceManager.BuildPiece duckPiecePrefab = new(global::PieceManager.PiecePrefabManager.RegisterAssetBundle("barrelwhip", "assets"), "OdinsDuckRide");
            // The duck uses the same bundle name as the barrel but prefab "OdinsDuckRide", which
            // matches the second name test in the Ship postfix. RegisterAssetBundle is called
            // again with the same arguments rather than reusing the first result.
            duckPiecePrefab.Name.English("Odins Duck Ride");
            duckPiecePrefab.Description.English("Quack or Die! The mightiest waterfowl in all the nine realms");
            // The duck costs 10 Feathers instead of the barrel's Wood; the LeatherScraps count,
            // workbench and category are the same.
            duckPiecePrefab.RequiredItems.Add("Feathers", 10, true);
            duckPiecePrefab.RequiredItems.Add("LeatherScraps", 4, true);
            duckPiecePrefab.Crafting.Set(global::PieceManager.CraftingTable.Workbench);
            duckPiecePrefab.Category.Set(global::PieceManager.BuildPieceCategory.Misc);

            // The Harmony id comes from ModGUID, which keeps this plugin's patches grouped under
            // its own identifier.
            Harmony harmony = new(ModGUID);
            // Scans this assembly for [HarmonyPatch] classes, which includes Ship_Awake_Patch. It
            // runs last in Awake, so every config field is already bound by the time the postfix
            // can fire.
            harmony.PatchAll(Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Each getter reads .Value at call time, so it returns the current synchronized value,
        /// including any value the server has pushed. The Ship postfix calls them only once per
        /// ship, during that ship's Awake.
        /// </summary>
        public static float GetBarrelRideForce() => BarrelRideForce.Value;
        public static float GetBarrelRideForceDistance() => BarrelRideForceDistance.Value;
        public static float GetBarrelRideDamping() => BarrelRideDamping.Value;
        public static float GetBarrelRideDampingSideway() => BarrelRideDampingSideway.Value;
        public static float GetBarrelRideDampingForward() => BarrelRideDampingForward.Value;
        public static float GetBarrelRideAngularDamping() => BarrelRideAngularDamping.Value;
        public static float GetBarrelRideRudderSpeed() => BarrelRideRudderSpeed.Value;
        public static float GetBarrelRideSteerForce() => BarrelRideSteerForce.Value;
        public static float GetBarrelRideSteerForceOffset() => BarrelRideSteerForceOffset.Value;
        public static float GetBarrelRideBackwardForce() => BarrelRideBackwardForce.Value;
        public static float GetBarrelRideRudderRotationMax() => BarrelRideRudderRotationMax.Value;
        public static float GetBarrelRideSailForceFactor() => BarrelRideSailForceFactor.Value;
        public static float GetBarrelRideSailForceOffset() => BarrelRideSailForceOffset.Value;
        public static float GetBarrelRideWaterImpactDamage() => BarrelRideWaterImpactDamage.Value;
        public static float GetBarrelRideMinWaterImpactForce() => BarrelRideMinWaterImpactForce.Value;
        public static float GetBarrelRideUpsideDownDamage() => BarrelRideUpsideDownDamage.Value;
        public static float GetBarrelRideUpsideDownInterval() => BarrelRideUpsideDownInterval.Value;
        public static float GetBarrelRideDisableLevel() => BarrelRideDisableLevel.Value;
        public static float GetBarrelRideWaterLevelOffset() => BarrelRideWaterLevelOffset.Value;

        /// <summary>
        /// Duck counterparts of the getters above, each reading its own Duck entry rather than
        /// sharing the Barrel values.
        /// </summary>
        public static float GetDuckRideForce() => DuckRideForce.Value;
        public static float GetDuckRideForceDistance() => DuckRideForceDistance.Value;
        public static float GetDuckRideDamping() => DuckRideDamping.Value;
        public static float GetDuckRideDampingSideway() => DuckRideDampingSideway.Value;
        public static float GetDuckRideDampingForward() => DuckRideDampingForward.Value;
        public static float GetDuckRideAngularDamping() => DuckRideAngularDamping.Value;
        public static float GetDuckRideRudderSpeed() => DuckRideRudderSpeed.Value;
        public static float GetDuckRideSteerForce() => DuckRideSteerForce.Value;
        public static float GetDuckRideSteerForceOffset() => DuckRideSteerForceOffset.Value;
        public static float GetDuckRideBackwardForce() => DuckRideBackwardForce.Value;
        public static float GetDuckRideRudderRotationMax() => DuckRideRudderRotationMax.Value;
        public static float GetDuckRideSailForceFactor() => DuckRideSailForceFactor.Value;
        public static float GetDuckRideSailForceOffset() => DuckRideSailForceOffset.Value;
        public static float GetDuckRideWaterImpactDamage() => DuckRideWaterImpactDamage.Value;
        public static float GetDuckRideMinWaterImpactForce() => DuckRideMinWaterImpactForce.Value;
        public static float GetDuckRideUpsideDownDamage() => DuckRideUpsideDownDamage.Value;
        public static float GetDuckRideUpsideDownInterval() => DuckRideUpsideDownInterval.Value;
        public static float GetDuckRideDisableLevel() => DuckRideDisableLevel.Value;
        public static float GetDuckRideWaterLevelOffset() => DuckRideWaterLevelOffset.Value;
    }

    // Harmony patch to configure Ship physics when a barrel or duck ride is created
    [HarmonyPatch(typeof(Ship), "Awake")]
    public class Ship_Awake_Patch
    {
        /// <summary>
        /// Harmony runs this after Ship.Awake and fills __instance with the waking ship. Fields the
        /// original Awake has already set are overwritten here. Because the values are copied only
        /// at Awake, a changed setting reaches only ships that wake afterwards; ships already in
        /// the world keep their old numbers. Ships whose names match neither test are left
        /// untouched.
        /// </summary>
        private static void Postfix(Ship __instance)
        {
            // Contains is used instead of equality because spawned objects carry extra text in
            // their names, such as "OdinsBarrelRide(Clone)". The barrel test runs first, so a name
            // containing both strings receives the barrel settings.
            if (__instance.name.Contains("OdinsBarrelRide"))
            {
                // Logs once per matching ship, which confirms in the log that the postfix fired
                // for that object.
                Debug.Log($"[OdinsBarrelRide] Applying Barrel Ride settings to {__instance.name}");
                
                // Apply configuration values to barrel
                __instance.m_force = OdinsBarrelRide.GetBarrelRideForce();
                // Buoyancy and damping values replace the ship's own settings one for one; for
                // example, a configured Buoyancy Force of 0.45 becomes m_force = 0.45.
                __instance.m_forceDistance = OdinsBarrelRide.GetBarrelRideForceDistance();
                __instance.m_damping = OdinsBarrelRide.GetBarrelRideDamping();
                __instance.m_dampingSideway = OdinsBarrelRide.GetBarrelRideDampingSideway();
                __instance.m_dampingForward = OdinsBarrelRide.GetBarrelRideDampingForward();
                __instance.m_angularDamping = OdinsBarrelRide.GetBarrelRideAngularDamping();
                
                // Steering configuration
                __instance.m_rudderSpeed = OdinsBarrelRide.GetBarrelRideRudderSpeed();
                // Steering values go into the game's m_stear… fields, spelled as those fields are
                // named on Ship.
                __instance.m_stearForce = OdinsBarrelRide.GetBarrelRideSteerForce();
                __instance.m_stearForceOffset = OdinsBarrelRide.GetBarrelRideSteerForceOffset();
                __instance.m_backwardForce = OdinsBarrelRide.GetBarrelRideBackwardForce();
                __instance.m_rudderRotationMax = OdinsBarrelRide.GetBarrelRideRudderRotationMax();
                
                // Sailing configuration
                __instance.m_sailForceFactor = OdinsBarrelRide.GetBarrelRideSailForceFactor();
                // The sail factor and height offset are both copied over, so the vehicle's wind
                // response follows the Sailing section.
                __instance.m_sailForceOffset = OdinsBarrelRide.GetBarrelRideSailForceOffset();
                
                // Damage configuration
                __instance.m_waterImpactDamage = OdinsBarrelRide.GetBarrelRideWaterImpactDamage();
                // Wave damage uses a threshold and an amount. With the defaults, the threshold is
                // 3 and the damage is 10; capsize damage is 20 every 1 second.
                __instance.m_minWaterImpactForce = OdinsBarrelRide.GetBarrelRideMinWaterImpactForce();
                __instance.m_upsideDownDmg = OdinsBarrelRide.GetBarrelRideUpsideDownDamage();
                __instance.m_upsideDownDmgInterval = OdinsBarrelRide.GetBarrelRideUpsideDownInterval();
                
                // Advanced configuration
                __instance.m_disableLevel = OdinsBarrelRide.GetBarrelRideDisableLevel();
                // The flotation cutoff and water level offset come from the Advanced section; both
                // are copied unchanged.
                __instance.m_waterLevelOffset = OdinsBarrelRide.GetBarrelRideWaterLevelOffset();
            }
            else if (__instance.name.Contains("OdinsDuckRide"))
            {
                // Same log format as the barrel branch, so the log shows which branch ran.
                Debug.Log($"[OdinsBarrelRide] Applying Duck Ride settings to {__instance.name}");
                
                // Apply configuration values to duck
                __instance.m_force = OdinsBarrelRide.GetDuckRideForce();
                // The duck branch sets the same fields in the same order as the barrel branch, but
                // from the Duck getters. A field added to one branch must also be added to the
                // other to keep the two vehicles consistent.
                __instance.m_forceDistance = OdinsBarrelRide.GetDuckRideForceDistance();
                __instance.m_damping = OdinsBarrelRide.GetDuckRideDamping();
                __instance.m_dampingSideway = OdinsBarrelRide.GetDuckRideDampingSideway();
                __instance.m_dampingForward = OdinsBarrelRide.GetDuckRideDampingForward();
                __instance.m_angularDamping = OdinsBarrelRide.GetDuckRideAngularDamping();
                
                // Steering configuration - more responsive
                __instance.m_rudderSpeed = OdinsBarrelRide.GetDuckRideRudderSpeed();
                // With the defaults, the duck gets a rudder speed of 1.1 against the barrel's 0.9,
                // and a steering force of 0.32 against 0.28.
                __instance.m_stearForce = OdinsBarrelRide.GetDuckRideSteerForce();
                __instance.m_stearForceOffset = OdinsBarrelRide.GetDuckRideSteerForceOffset();
                __instance.m_backwardForce = OdinsBarrelRide.GetDuckRideBackwardForce();
                __instance.m_rudderRotationMax = OdinsBarrelRide.GetDuckRideRudderRotationMax();
                
                // Sailing configuration
                __instance.m_sailForceFactor = OdinsBarrelRide.GetDuckRideSailForceFactor();
                // The duck's sail defaults are a factor of 0.035 and a height offset of 0.35, both
                // lower than the barrel's.
                __instance.m_sailForceOffset = OdinsBarrelRide.GetDuckRideSailForceOffset();
                
                // Damage configuration
                __instance.m_waterImpactDamage = OdinsBarrelRide.GetDuckRideWaterImpactDamage();
                // With the defaults, the duck's threshold is 3.2 and its damage is 8; capsize
                // damage is 18 every 1.1 seconds.
                __instance.m_minWaterImpactForce = OdinsBarrelRide.GetDuckRideMinWaterImpactForce();
                __instance.m_upsideDownDmg = OdinsBarrelRide.GetDuckRideUpsideDownDamage();
                __instance.m_upsideDownDmgInterval = OdinsBarrelRide.GetDuckRideUpsideDownInterval();
                
                // Advanced configuration
                __instance.m_disableLevel = OdinsBarrelRide.GetDuckRideDisableLevel();
                // The duck's default water level offset of 1.6 is the one Advanced value that
                // differs from the barrel's; the cutoff matches at -0.5.
                __instance.m_waterLevelOffset = OdinsBarrelRide.GetDuckRideWaterLevelOffset();
            }
        }
    }
}
