// The host's part: the loader creates the plugin in the game's folder (here the current one),
// then the game wakes a Ship for each ride that a player places.
using System.Globalization;
using PieceManager;
using ServerSync;
using UnityEngine;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
new GameObject("BepInEx_Manager").AddComponent<OdinsBarrelRide.OdinsBarrelRide>();

ConfigSync sync = ConfigSync.Instances[0];
Console.WriteLine($"ServerSync {sync.Name}: {sync.Entries.Count} entries, {sync.Entries.Count(e => e.SynchronizedConfig)} synchronized, "
    + $"locking entry {sync.LockingConfigEntry.Key} = {sync.LockingConfigEntry.BoxedValue}, version {sync.CurrentVersion}, minimum {sync.MinimumRequiredVersion}");

foreach (BuildPiece piece in BuildPiece.RegisteredPieces)
{
    string recipe = string.Join(", ", piece.RequiredItems.Requirements.Select(r => $"{r.item} {r.amount}{(r.recover ? " recovered" : "")}"));
    Console.WriteLine($"Piece {piece.Prefab.name}: \"{piece.Name.EnglishText}\" ({piece.Description.EnglishText}); {recipe}; {piece.Crafting.Value}, {piece.Category.Value}");
}

foreach (string prefab in BuildPiece.RegisteredPieces.Select(p => p.Prefab.name).Append("Karve"))
{
    Ship ship = new GameObject(prefab + "(Clone)").AddComponent<Ship>();
    Console.WriteLine($"{ship.name}: {string.Join(" ", typeof(Ship).GetFields().Select(f => $"{f.Name}={f.GetValue(ship)}"))}");
}
