/*
 * Builds a pathfinding test scene with two walkers: one on a 3D CrawlingGrid over real colliders
 * and one on a flat Grid, each driven by its AI through a UnitPF and its own dummy transform.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The grid walkers: a floor (layer 8) with a wall (layer 9) on it, a CrawlingGrid over them with
    /// a BasicAI3D walker, and a Grid with a BasicAI walker, each walker with a UnitPF and a dummy.
    /// </summary>
    public static (CrawlingGrid, BasicAI3D, BasicAI) Patrol()
    {
        GameObject floor = Inactive("Floor");
        // Layers 8 and 9 are what walkableRegions (1 << 8, penalty 5) and unwalkableMask (1 << 9)
        // select.
        floor.layer = 8;
        // Centre y -0.5 with height 1 puts the floor's top face at y 0.
        floor.transform.position = new Vector3(-0.5f, -0.5f, -0.5f);
        floor.AddComponent<BoxCollider>().size = new Vector3(10, 1, 10);

        GameObject wall = Inactive("Wall");
        wall.layer = 9;
        // Centre y 1 with height 2 makes the wall stand from y 0 to 2 on the floor.
        wall.transform.position = new Vector3(0, 1, 0);
        wall.AddComponent<BoxCollider>().size = new Vector3(0.8f, 2, 0.8f);

        GameObject crawlingObject = Inactive("Crawling Grid");
        CrawlingGrid crawlingGrid = crawlingObject.AddComponent<CrawlingGrid>();
        crawlingGrid.unwalkableMask = 1 << 9;
        crawlingGrid.gridWorldSize = new Vector3(10, 3, 10);
        crawlingGrid.nodeDiameter = 1;
        crawlingGrid.walkableRegions = new[] { new CrawlingGrid.TerrainType { terrainMask = 1 << 8, terrainPenalty = 5 } };
        crawlingGrid.startX = -5;
        crawlingGrid.startZ = -5;
        crawlingGrid.maxRecursionsForHeap = 50;

        GameObject walker3D = Inactive("Walker 3D");
        walker3D.transform.position = new Vector3(3, 0, 3);
        walker3D.AddComponent<UnitPF>();
        BasicAI3D ai3D = walker3D.AddComponent<BasicAI3D>();
        ai3D.grid = crawlingGrid;
        // Each walker gets its own dummy, made active at once outside the activation list.
        ai3D.dummy = new GameObject("Dummy 3D").transform;

        GameObject gridObject = Inactive("Grid");
        gridObject.transform.position = new Vector3(20, 0, 30);
        Grid grid = gridObject.AddComponent<Grid>();
        grid.gridWorldSize = new Vector2(10, 10);

        GameObject walker = Inactive("Walker");
        // Starts at the Grid's own centre, inside its 10 by 10 area.
        walker.transform.position = new Vector3(20, 0, 30);
        walker.AddComponent<UnitPF>();
        BasicAI ai = walker.AddComponent<BasicAI>();
        ai.grid = grid;
        ai.dummy = new GameObject("Dummy").transform;

        foreach (GameObject g in new[] { floor, wall, crawlingObject, walker3D, gridObject, walker })
        {
            g.SetActive(true);
        }
        return (crawlingGrid, ai3D, ai);
    }
}
