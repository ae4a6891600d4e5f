/*
 * Builds the space level around an inactive AI ship prefab, then adds the player's ship, registers
 * it in the level's Units under the player faction and activates it, while the prefab stays
 * inactive here.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The cell level's objects with AI ships as the factions' units, packed so that they meet,
    /// and the player's ship at the origin.
    /// </summary>
    public static LevelManager Space()
    {
        GameObject shipPrefab = Inactive("Ship");
        shipPrefab.AddComponent<Rigidbody>().useGravity = false;
        shipPrefab.AddComponent<BoxCollider>();
        SpaceShip_Unit ship = shipPrefab.AddComponent<SpaceShip_Unit>();
        ship.moveSpeed = 5;
        ship.turnSpeed = 90;
        AddGun(shipPrefab);
        LevelManager levelManager = Level(shipPrefab, 2, 50);

        GameObject playerShip = Inactive("Player Ship");
        PlayerUnit player = playerShip.AddComponent<PlayerUnit>();
        player.self = playerShip.AddComponent<Rigidbody>();
        player.self.useGravity = false;
        playerShip.AddComponent<BoxCollider>();
        player.moveSpeed = 10;
        player.turnSpeed = 10;
        player.units = levelManager.units;
        // Registered before activation; AddUnit also refreshes that faction's HUD count when
        // drawHUD is set.
        levelManager.units.AddUnit(player, levelManager.playerFaction);
        AddGun(playerShip);
        playerShip.SetActive(true);
        return levelManager;
    }

    static void AddGun(GameObject ship)
    {
        GameObject gun = new GameObject("Gun");
        // A child, so that Gun.Shoot's GetComponentInParent finds this ship's Unit to deal each
        // hit.
        gun.transform.SetParent(ship.transform);
        gun.AddComponent<Gun>().reload = 0.5f;
    }
}
