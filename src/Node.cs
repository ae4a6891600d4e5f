using UnityEngine;

/// <summary>
/// One cell of a CrawlingGrid: its grid index, world centre, whether it can be walked on and the
/// penalty for crossing it.
/// </summary>
public class Node {
    public bool walkable;
    public Vector3 worldPosition;
    public int gridX, gridY, gridZ;
    public int movementPenalty;

    public Node(bool walkable, Vector3 worldPosition, int gridX, int gridY, int gridZ, int movementPenalty) {
        this.walkable = walkable;
        this.worldPosition = worldPosition;
        this.gridX = gridX;
        this.gridY = gridY;
        this.gridZ = gridZ;
        this.movementPenalty = movementPenalty;
    }
}
