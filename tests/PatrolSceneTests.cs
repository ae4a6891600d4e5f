/*
 * Builds the patrol scene for each test, a crawling grid of nodes and two walkers, BasicAI3D and
 * BasicAI, and checks the grid's nodes and the targets the walkers head for. Targets runs frames
 * and reads a walker's dummy, whose change of position marks a new target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PatrolSceneTests
{
    public PatrolSceneTests() => StandIn.Reset();

    // Runs frames until the walker has taken three targets; each new one is picked where the last was reached.
    static List<Vector3> Targets(Transform walker, Transform dummy)
    {
        // When the dummy moves, the walker must be within 0.1 of the previous target; the
        // 3000-frame cap turns a stalled walker into a failed count instead of an endless loop.
        List<Vector3> targets = new List<Vector3>();
        for (int i = 0; i < 3000 && targets.Count < 3; i++)
        {
            StandIn.Frame();
            if (targets.Count == 0 || dummy.position != targets[targets.Count - 1])
            {
                if (targets.Count > 0) Assert.True(Vector3.Distance(walker.position, targets[targets.Count - 1]) < 0.1f);
                targets.Add(dummy.position);
            }
        }
        Assert.Equal(3, targets.Count);
        return targets;
    }

    [Fact]
    public void CrawlingGridCrawlsTheFloorInPassesAndKeepsTheEmptyCellsAboveIt()
    {
        var (grid, _, _) = Scenes.Patrol();

        // 10×3×10 cells: the floor layer and the empty layer above it; the top layer is never reached.
        Assert.Equal(300, grid.MaxSize);
        Assert.Equal(200, grid.gridDict.Count);
        Assert.Equal(0f, grid.dummy);
        // Of the 100 floor cells, the wall at (5, 0, 5) is left out, leaving 99, each walkable
        // with penalty 5.
        List<Node> floor = grid.gridDict.Values.Where(n => n.gridY == 0 && !(n.gridX == 5 && n.gridZ == 5)).ToList();
        Assert.Equal(99, floor.Count);
        Assert.All(floor, n => Assert.True(n.walkable && n.movementPenalty == 5));
        Assert.All(grid.gridDict.Values.Where(n => n.gridY == 1), n => Assert.True(!n.walkable && n.movementPenalty == 10));
    }

    [Fact]
    public void BasicAI3DSendsItsWalkerToNodesOfTheGrid()
    {
        var (grid, ai, _) = Scenes.Patrol();

        List<Vector3> targets = Targets(ai.transform, ai.dummy);
        Assert.All(targets, t => Assert.Contains(grid.gridDict.Values, n => n.worldPosition == t));
    }

    [Fact]
    public void BasicAISendsItsWalkerToPointsOfItsGridAtHeightZero()
    {
        var (_, _, ai) = Scenes.Patrol();

        List<Vector3> targets = Targets(ai.transform, ai.dummy);
        // BasicAI's targets lie in the square x 15 to 25, z 25 to 35, on the plane y = 0.
        Assert.All(targets, t => Assert.True(t.x >= 15 && t.x <= 25 && t.y == 0 && t.z >= 25 && t.z <= 35));
    }

    [Fact]
    public void AWallCellIsUnwalkableAndNotCrawledPast()
    {
        var (grid, _, _) = Scenes.Patrol();

        Node onFloor = grid.gridDict[new PosStruct(5, 0, 5)], above = grid.gridDict[new PosStruct(5, 1, 5)];
        Assert.False(onFloor.walkable);
        // The wall cell has penalty 15, and the cell above it is unwalkable and has no node above
        // it at height 2.
        Assert.Equal(15, onFloor.movementPenalty);
        Assert.False(above.walkable);
        Assert.False(grid.gridDict.ContainsKey(new PosStruct(5, 2, 5)));
    }

    [Fact]
    public void NodeFromWorldPointRoundsToTheNearestCell()
    {
        var (grid, _, _) = Scenes.Patrol();

        Node n = grid.NodeFromWorldPoint(new Vector3(-2.6f, 0.4f, -1.4f));
        Assert.Equal((2, 0, 4), (n.gridX, n.gridY, n.gridZ));
    }

    [Fact]
    public void GetNeighboursAtACornerStaysInsideTheGrid()
    {
        var (grid, _, _) = Scenes.Patrol();

        Node corner = grid.gridDict[new PosStruct(0, 0, 0)];
        // Around corner (0, 0, 0) only a 2 by 2 by 2 block lies inside the grid, so there are 8 -
        // 1 = 7 neighbours; the three walkable ones are the floor cells beside it.
        Assert.Equal(7, grid.GetNeighbours(corner, false).Count);
        List<Node> walkable = grid.GetNeighbours(corner, true);
        Assert.Equal(3, walkable.Count);
        Assert.All(walkable, n => Assert.Equal(0, n.gridY));
    }
}
