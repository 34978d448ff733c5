/*
 * Runs the plugin the way the loader and the game would, then checks the results through the
 * stubs. Each test sets the current directory to a new temporary folder and wakes a plugin there,
 * so no settings file exists yet and the defaults get written. Wake creates a Ship under a given
 * name, lets its Awake run and reads back every public float field in GetFields order, which gives
 * arrays that can be compared with BarrelDefaults and DuckDefaults. Registered pieces and
 * ConfigSync instances are static, so each test counts or matches only what its own load added.
 */
using System;
using System.IO;
using System.Linq;
using BepInEx.Configuration;
using PieceManager;
using ServerSync;
using UnityEngine;
using Xunit;

namespace OdinsBarrelRide.Tests
{
    // The plugin's ConfigSync and Harmony patch live for the whole run: each test loads the plugin
    // afresh in a folder of its own and reads only what that load added.
    public class PluginTests
    {
        /// <summary>
        /// The arrays are indexed like Wake's result, so index 9 is m_backwardForce, shown in the
        /// file as Paddle Force: 48 for the barrel and 45 for the duck.
        /// </summary>
        private static readonly float[] BarrelDefaults = { 0.45f, 1.8f, 0.055f, 0.11f, 0.006f, 0.05f, 0.9f, 0.28f, -2.3f, 48f, 42f, 0.04f, 0.4f, 10f, 3f, 20f, 1f, -0.5f, 1.5f };
        private static readonly float[] DuckDefaults = { 0.42f, 1.6f, 0.045f, 0.08f, 0.004f, 0.04f, 1.1f, 0.32f, -2.2f, 45f, 48f, 0.035f, 0.35f, 8f, 3.2f, 18f, 1.1f, -0.5f, 1.6f };

        /// <summary>
        /// Each call gives a fresh folder, so the first Load in it finds no settings file and every
        /// entry starts at its default.
        /// </summary>
        private static string NewGameFolder() => Directory.CreateTempSubdirectory("odinsbarrelride").FullName;

        // As the loader does, with the given folder as the game's folder
        private static OdinsBarrelRide Load(string gameFolder)
        {
            // BaseUnityPlugin resolves its relative config path against the current directory when
            // it is constructed, so the directory must be set before AddComponent.
            Environment.CurrentDirectory = gameFolder;
            return new GameObject("BepInEx_Manager").AddComponent<OdinsBarrelRide>();
        }

        private static float[] Wake(string shipName)
        {
            Ship ship = new GameObject(shipName).AddComponent<Ship>();
            return typeof(Ship).GetFields().Select(f => (float)f.GetValue(ship)!).ToArray();
        }

        [Fact]
        public void SettingsFileIsWrittenWithDefaultsAndEditsAreReadClamped()
        {
            string folder = NewGameFolder();
            Load(folder);
            string file = Path.Combine(folder, "BepInEx", "config", "org.bepinex.plugins.odinsbarrelride.cfg");
            string[] lines = File.ReadAllLines(file);
            // The count is 19 Ship settings for each of the two rides plus Lock Configuration, so
            // 39.
            Assert.Equal(39, lines.Count(l => l.Contains(" = ") && !l.StartsWith("#")));
            Assert.Contains("Lock Configuration = On", lines);
            // 0.035 is the duck's sail default (the barrel's is 0.04), so this line checks the
            // duck's section.
            Assert.Contains("Sail Force Multiplier = 0.035", lines);

            // Only the barrel's Paddle Force is 48, so the replace edits one line, and the duck's
            // value of 45 must stay unchanged.
            File.WriteAllText(file, File.ReadAllText(file).Replace("Paddle Force = 48", "Paddle Force = 60"));
            Load(folder);
            Assert.Equal(60f, Wake("OdinsBarrelRide(Clone)")[9]);
            Assert.Equal(45f, Wake("OdinsDuckRide(Clone)")[9]);

            // 500 is above the range on this setting, so Bind's clamp stores the maximum, which is
            // 200.
            File.WriteAllText(file, File.ReadAllText(file).Replace("Paddle Force = 60", "Paddle Force = 500"));
            Load(folder);
            Assert.Equal(200f, Wake("OdinsBarrelRide(Clone)")[9]);
        }

        [Fact]
        public void EverySettingIsSynchronizedAndLockedByLockConfiguration()
        {
            OdinsBarrelRide plugin = Load(NewGameFolder());
            // Matching by reference in the loop below picks this load's entries out of a sync that
            // also holds entries from earlier loads.
            ConfigSync sync = ConfigSync.Instances.Single(s => s.Name == "OdinsBarrelRide");
            Assert.Equal(39, plugin.Config.Entries.Count);
            foreach (ConfigEntryBase entry in plugin.Config.Entries)
            {
                Assert.True(sync.Entries.Single(e => e.BaseConfig == entry).SynchronizedConfig);
            }
            Assert.Same(plugin.Config.Entries.Single(e => e.Key == "Lock Configuration"), sync.LockingConfigEntry);
            Assert.Equal("1.1.1", sync.CurrentVersion);
            Assert.Equal("1.1.1", sync.MinimumRequiredVersion);
        }

        [Fact]
        public void BarrelAndDuckAreRegisteredAsBuildPieces()
        {
            // RegisteredPieces grows with every load in the run, so only the pieces past this
            // count belong to this test.
            int before = BuildPiece.RegisteredPieces.Count;
            Load(NewGameFolder());
            BuildPiece[] pieces = BuildPiece.RegisteredPieces.Skip(before).ToArray();
            Assert.Equal(new[] { "OdinsBarrelRide", "OdinsDuckRide" }, pieces.Select(p => p.Prefab.name));
            Assert.Equal(new[] { "Odins Barrel Ride", "Odins Duck Ride" }, pieces.Select(p => p.Name.EnglishText));
            Assert.All(pieces, p => Assert.NotEmpty(p.Description.EnglishText));
            Assert.Equal(new[] { ("Wood", 20, true), ("LeatherScraps", 4, true) }, pieces[0].RequiredItems.Requirements);
            Assert.Equal(new[] { ("Feathers", 10, true), ("LeatherScraps", 4, true) }, pieces[1].RequiredItems.Requirements);
            Assert.All(pieces, p => Assert.Equal("barrelwhip", p.Bundle.name));
            Assert.All(pieces, p => Assert.Equal(CraftingTable.Workbench, p.Crafting.Value));
            Assert.All(pieces, p => Assert.Equal(BuildPieceCategory.Misc, p.Category.Value));
        }

        [Fact]
        public void RidesWakeWithTheirSettingsAndOtherShipsKeepTheirs()
        {
            Load(NewGameFolder());
            Assert.Equal(BarrelDefaults, Wake("OdinsBarrelRide(Clone)"));
            Assert.Equal(DuckDefaults, Wake("OdinsDuckRide(Clone)"));
            // A ship that is not a ride keeps every field at zero in this stub.
            Assert.Equal(new float[19], Wake("Karve(Clone)"));
            // The barrel is matched first
            Assert.Equal(BarrelDefaults, Wake("OdinsDuckRide OdinsBarrelRide"));
        }
    }
}
