// Stand-in for the PieceManager build-piece library: it keeps each piece as registered, since the game's
// build menu is not rebuilt. Asset bundles come from the calling plugin's embedded resources.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace PieceManager
{
    public enum CraftingTable
    {
        Workbench,
    }

    public enum BuildPieceCategory
    {
        Misc,
    }

    public class LocalizeKey
    {
        public string EnglishText = "";

        public void English(string text) => EnglishText = text;
    }

    public class RequiredItemList
    {
        public readonly List<(string item, int amount, bool recover)> Requirements = new();

        public void Add(string item, int amount, bool recover) => Requirements.Add((item, amount, recover));
    }

    public class PieceSetting<T>
    {
        public T Value;

        public void Set(T value) => Value = value;
    }

    public class BuildPiece
    {
        public static readonly List<BuildPiece> RegisteredPieces = new();

        public readonly AssetBundle Bundle;
        public readonly GameObject Prefab;
        public readonly LocalizeKey Name = new();
        public readonly LocalizeKey Description = new();
        public readonly RequiredItemList RequiredItems = new();
        public readonly PieceSetting<CraftingTable> Crafting = new();
        public readonly PieceSetting<BuildPieceCategory> Category = new();

        public BuildPiece(AssetBundle bundle, string prefabName)
        {
            Bundle = bundle;
            // The prefab is a new empty object, not one loaded from the bundle as PieceManager
            // loads it.
            Prefab = new GameObject(prefabName);
            RegisteredPieces.Add(this);
        }
    }

    public static class PiecePrefabManager
    {
        private static readonly Dictionary<string, AssetBundle> m_bundles = new();

        // Not inlined, so that the calling assembly is the plugin's
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static AssetBundle RegisterAssetBundle(string assetBundleFileName, string folderName = "assets")
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            string resource = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith($"{folderName}.{assetBundleFileName}"))
                ?? throw new FileNotFoundException($"No asset bundle {folderName}/{assetBundleFileName} is embedded in {assembly.GetName().Name}");
            if (!m_bundles.TryGetValue(resource, out AssetBundle bundle))
            {
                // The bundle is an empty object with a name, and the resource's bytes are never
                // read, while PieceManager loads the bundle from them.
                m_bundles[resource] = bundle = new AssetBundle { name = assetBundleFileName };
            }
            return bundle;
        }
    }
}
