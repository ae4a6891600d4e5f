using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The ocean: the player's boat (Rigidbody, Health, PropelledShip, TerrainLoader and a hull
    /// child with SolidifyOcean) at mid-wave height, a tilted UnityFloat body, the main camera and
    /// the UnitMapper that spawns enemy boats every 2 s from an inactive prefab. The mapper is
    /// activated last, so its Awake finds the player's Health. Tiles load 2 around the boat.
    /// </summary>
    public static UnitMapper Ocean()
    {
        GameObject enemyPrefab = Boat("Enemy Boat");

        GameObject player = Boat("Player Boat");
        player.tag = "Player";
        player.transform.position = new Vector3(0, 32, 0);
        TerrainLoader terrainLoader = player.AddComponent<TerrainLoader>();
        terrainLoader.loadDist = 2;

        GameObject body = Inactive("Float Body");
        body.transform.position = new Vector3(20, 5, 0);
        body.transform.rotation = Quaternion.Euler(0, 0, 30);
        Rigidbody bodyRb = body.AddComponent<Rigidbody>();
        bodyRb.useGravity = false;
        body.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        body.AddComponent<UnityFloat>().rb = bodyRb;

        GameObject camera = Inactive("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 60, -60);
        camera.transform.rotation = Quaternion.Euler(30, 0, 0);
        camera.AddComponent<Camera>();

        GameObject mapper = Inactive("Unit Mapper");
        UnitMapper unitMapper = mapper.AddComponent<UnitMapper>();
        unitMapper.enemy_1 = enemyPrefab;
        unitMapper.spawnTime = 2;

        foreach (GameObject g in new[] { player, body, camera, mapper })
        {
            g.SetActive(true);
        }
        return unitMapper;
    }

    /// <summary>A boat, inactive: its pitch and roll frozen, a hull child sampling the water at four points.</summary>
    static GameObject Boat(string name)
    {
        GameObject boat = Inactive(name);
        boat.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        boat.AddComponent<Health>();
        boat.AddComponent<PropelledShip>();
        GameObject hull = new GameObject("Hull");
        hull.transform.parent = boat.transform;
        hull.AddComponent<SolidifyOcean>().vertices = new[]
        {
            new Vector3(-1, 0, -2), new Vector3(1, 0, -2), new Vector3(-1, 0, 2), new Vector3(1, 0, 2)
        };
        return boat;
    }
}
