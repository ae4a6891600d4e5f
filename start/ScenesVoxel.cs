using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The voxel ship: an ApplyMesh object with a Rigidbody, which builds its test ship on Start,
    /// tagged "Player" with a Health and its own TerrainLoader (tiles load 2 around it), and the
    /// UnitMapper that spawns enemy boats near it from an inactive prefab. Ship is added by
    /// ApplyMesh.Start, so floating is left off, to be ticked at run time.
    /// </summary>
    public static ApplyMesh Voxel()
    {
        GameObject enemyPrefab = Boat("Enemy Boat");

        GameObject shipObject = Inactive("Voxel Ship");
        shipObject.tag = "Player";
        shipObject.AddComponent<Rigidbody>();
        shipObject.AddComponent<Health>();
        shipObject.AddComponent<TerrainLoader>().loadDist = 2;
        ApplyMesh applyMesh = shipObject.AddComponent<ApplyMesh>();

        GameObject mapper = Inactive("Unit Mapper");
        mapper.AddComponent<UnitMapper>().enemy_1 = enemyPrefab;

        shipObject.SetActive(true);
        mapper.SetActive(true);
        return applyMesh;
    }
}
