/*
 * Builds a 3D navigation graph by crawling outward from cell (0,0,0) through a box of cubic cells,
 * probing each cell with physics sphere checks and raycasts and storing the resulting nodes in
 * gridDict keyed by cell position. Awake sizes the box and collects the walkable layers, then
 * CreateGrid drives a depth-first crawl in which BuildNeighbours and RecursiveNodeCrawl call each
 * other, sharing the isBuilt array, the traversedNodes stack and the count budget. The crawl
 * spreads only through cells that are walkable and touch walkable geometry, so gridDict holds
 * those cells plus the blocked or empty cells bordering them. GetNeighbours and NodeFromWorldPoint
 * then read nodes back out of gridDict.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Priority_Queue;

public class CrawlingGrid : MonoBehaviour {

    public bool displayGridGizmos;
    public LayerMask unwalkableMask;
    public Vector3 gridWorldSize;
    public float nodeDiameter;
    public TerrainType[] walkableRegions;
    LayerMask walkableMask;
    float nodeRadius;
    int gridSizeX, gridSizeY, gridSizeZ;
    public float startX, startY, startZ;
    public int obstacleProximityPenalty = 10;

    [System.Serializable]
    public class TerrainType {
        public LayerMask terrainMask;
        public int terrainPenalty;
    }

    /// <summary>
    /// Maps a layer index to its terrain penalty; the key is log2 of the mask value, which is the
    /// layer index when the mask holds one layer, e.g. a mask of 256 gives key 8.
    /// </summary>
    Dictionary<int, int> walkableRegionsDictionary = new Dictionary<int, int>();

    public Dictionary<PosStruct, Node> gridDict = new Dictionary<PosStruct, Node>();

    /// <summary>
    /// Marks cells the crawl has visited; once a cell is true, BuildNeighbours never enters it
    /// again, which also keeps gridDict.Add from meeting a duplicate key.
    /// </summary>
    private bool[,,] isBuilt;

    int penaltyMin = int.MaxValue;
    int penaltyMax = int.MinValue;
    /// <summary>
    /// Counts cells entered during the current pass of CreateGrid's loop across the whole
    /// recursion; reaching maxRecursionsForHeap unwinds the recursion while unfinished cells stay
    /// on traversedNodes.
    /// </summary>
    public int count = 0;
    public int maxRecursionsForHeap = 1000;
    public float dummy = 0f;

    /// <summary>
    /// Holds cells whose neighbours are still being explored, so CreateGrid can resume from the top
    /// after the budget cuts a pass short.
    /// </summary>
    Stack<PosStruct> traversedNodes = new Stack<PosStruct>();

    void Awake() {
        nodeRadius = nodeDiameter / 2;
        // Cell counts are rounded, e.g. 10 world units with a diameter of 1 give 10 cells on that
        // axis.
        gridSizeX = Mathf.RoundToInt(gridWorldSize.x / (nodeDiameter));
        gridSizeY = Mathf.RoundToInt(gridWorldSize.y / (nodeDiameter));
        gridSizeZ = Mathf.RoundToInt(gridWorldSize.z / (nodeDiameter));

        foreach (TerrainType region in walkableRegions) {
            walkableMask.value |= region.terrainMask.value;
            // Dictionary.Add throws if two regions resolve to the same layer index.
            walkableRegionsDictionary.Add((int)Mathf.Log(region.terrainMask.value, 2), region.terrainPenalty);
        }

        isBuilt = new bool[gridSizeX, gridSizeY, gridSizeZ];

        for (int j = 0; j < gridSizeX; j++) {
            for (int h = 0; h < gridSizeY; h++) {
                for (int k = 0; k < gridSizeZ; k++) {
                    isBuilt[j, h, k] = false;
                }
            }
        }

        CreateGrid();
    }

    public void Update() {



    }

    public int MaxSize {
        get {
            return gridSizeX * gridSizeY * gridSizeZ;
        }
    }

    void CreateGrid() {
        gridDict.Clear();

        traversedNodes.Push(new PosStruct(0, 0, 0));
        gridDict.Add(traversedNodes.Peek(), BuildNode(traversedNodes.Peek()));

        // BuildNode has already marked the origin as built only if it touched walkable geometry or
        // was blocked; otherwise the origin is marked here and no crawl runs, leaving gridDict
        // with just the origin node.
        if (!isBuilt[traversedNodes.Peek().x, traversedNodes.Peek().y, traversedNodes.Peek().z]) {
            isBuilt[traversedNodes.Peek().x, traversedNodes.Peek().y, traversedNodes.Peek().z] = true;
        }

        else {
            int infinite = 0;

            // Each pass resets the budget and continues from the cell on top of the stack; the
            // limit of 100000 passes ends the loop even if the stack never empties.
            do {
                BuildNeighbours(traversedNodes.Peek());

                count = 0;
                infinite++;

            } while (traversedNodes.Count > 0 && infinite < 100000);

            dummy = traversedNodes.Count;
        }
    }

    void RecursiveNodeCrawl(PosStruct pos) {

        Node cur = BuildNode(pos);
        gridDict.Add(pos, cur);

        if (!isBuilt[pos.x, pos.y, pos.z]) {
            isBuilt[pos.x, pos.y, pos.z] = true;
        }

        // An unwalkable cell stays in gridDict but is not expanded, so its own stack entry is
        // popped here because BuildNeighbours will not run for it.
        if (!cur.walkable) {
            traversedNodes.Pop();
            return;
        }

            BuildNeighbours(pos);
    }

    public void BuildNeighbours(PosStruct pos) {


        for (int i = pos.x - 1; i <= pos.x + 1; i++) {
            for (int j = pos.y - 1; j <= pos.y + 1; j++) {
                for (int k = pos.z - 1; k <= pos.z + 1; k++) {
                    if (i >= 0 && i < gridSizeX && j >= 0 && j < gridSizeY && k >= 0 && k < gridSizeZ) {
                        if (!isBuilt[i, j, k]) {
                            if (i != pos.x || j != pos.y || k != pos.z) {
                                count++;
                                // Returning early skips the final Pop, so pos stays on the stack
                                // for the next pass.
                                if (count >= maxRecursionsForHeap) {
                                    return;
                                }

                                traversedNodes.Push(new PosStruct(i, j, k));
                                RecursiveNodeCrawl(new PosStruct(i, j, k));
                                dummy = traversedNodes.Count;

                                if (count >= maxRecursionsForHeap) {
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        // Pops pos, which is on top because every deeper call has already popped its own entry.
        traversedNodes.Pop();
    }

    public Node BuildNode(PosStruct pos) {

        // Cell (i,j,k) is centred at start plus index times diameter, so start is the centre of
        // cell (0,0,0).
        Vector3 worldPoint = new Vector3(pos.x * nodeDiameter + startX,
                                                      pos.y * nodeDiameter + startY, pos.z * nodeDiameter + startZ);

        bool walkable = !(Physics.CheckSphere(worldPoint, nodeRadius, unwalkableMask));
        int movementPenalty = 0;

        if (Physics.CheckSphere(worldPoint, nodeRadius, walkableMask)) {
            for (int i = -1; i <= 1; i++) {
                for (int j = -1; j <= 1; j++) {
                    for (int k = -1; k <= 1; k++) {
                        // Each ray starts on the sphere's surface opposite its direction and runs
                        // one diameter across the cell; setting the indices to 2 ends all three
                        // loops at the first hit.
                        Ray ray = new Ray(worldPoint - new Vector3(i, j, k).normalized * nodeRadius, new Vector3(i, j, k).normalized * nodeDiameter);
         
                        RaycastHit hit;

                        if (Physics.Raycast(ray, out hit, nodeDiameter, walkableMask)) {
                            i = 2;
                            j = 2;
                            k = 2;
                            isBuilt[pos.x, pos.y, pos.z] = true;
                            // A layer missing from the dictionary leaves the penalty at 0.
                            walkableRegionsDictionary.TryGetValue(hit.collider.gameObject.layer, out movementPenalty);
                        }
                    }
                }
            }
        }

        if (!walkable) {
            isBuilt[pos.x, pos.y, pos.z] = true;
            movementPenalty += obstacleProximityPenalty;
        }
        

        // A cell still unbuilt here has no walkable geometry within reach, so it also counts as
        // unwalkable and gets the obstacle penalty.
        if (!isBuilt[pos.x, pos.y, pos.z]) {
            walkable = false;
            movementPenalty += obstacleProximityPenalty;
        }
        // The running extremes set the range for the gizmo shading.
        penaltyMin = Mathf.Min(penaltyMin, movementPenalty);
        penaltyMax = Mathf.Max(penaltyMax, movementPenalty);
        return new Node(walkable, worldPoint, pos.x, pos.y, pos.z, movementPenalty);
    }

    /// <summary>
    /// Collects up to 26 adjacent cells inside the box; every in-bounds neighbour must already be
    /// in gridDict, or the indexer throws KeyNotFoundException.
    /// </summary>
    public List<Node> GetNeighbours(Node node, bool walkableOnly) {
        List<Node> neighbours = new List<Node>();

        for (int x = -1; x <= 1; x++) {
            for (int y = -1; y <= 1; y++) {
                for (int z = -1; z <= 1; z++) {
                    if (x == 0 && y == 0 && z == 0)
                        continue;

                    int checkX = node.gridX + x;
                    int checkY = node.gridY + y;
                    int checkZ = node.gridZ + z;

                    if (checkX >= 0 && checkX < gridSizeX && checkY >= 0 && checkY < gridSizeY && checkZ >= 0 && checkZ < gridSizeZ) {
                        if (walkableOnly) {
                            if (gridDict[new PosStruct(checkX, checkY, checkZ)].walkable)
                                neighbours.Add(gridDict[new PosStruct(checkX, checkY, checkZ)]);
                        }

                        else {
                            neighbours.Add(gridDict[new PosStruct(checkX, checkY, checkZ)]);
                        }
                    }
                }
            }
        }

        return neighbours;
    }

    public Node NodeFromWorldPoint(Vector3 worldPosition) {
        
        // Inverts BuildNode's mapping by rounding to the nearest cell, e.g. with startX 0 and
        // diameter 1, an x of 2.4 gives index 2; a point with no crawled node throws on the
        // lookup.
        int x = Mathf.RoundToInt((worldPosition.x - startX) / nodeDiameter);
        int y = Mathf.RoundToInt((worldPosition.y - startY) / nodeDiameter);
        int z = Mathf.RoundToInt((worldPosition.z - startZ) / nodeDiameter);

        return gridDict[new PosStruct(x,y,z)];
    }

    void OnDrawGizmos() {
        // The wire box spans from start to start plus gridWorldSize on each axis.
        Gizmos.DrawWireCube(new Vector3(startX + gridWorldSize.x / 2, startY + gridWorldSize.y / 2, startZ + gridWorldSize.z / 2),  new Vector3(gridWorldSize.x, gridWorldSize.y, gridWorldSize.z));

        if (gridDict != null && displayGridGizmos) {
            foreach (Node n in gridDict.Values) {
                // Shading runs from white at penaltyMin to black at penaltyMax, and unwalkable
                // nodes are drawn red instead.
                Gizmos.color = (Color.Lerp(Color.white, Color.black, Mathf.InverseLerp(penaltyMin, penaltyMax, n.movementPenalty)));
                Gizmos.color = (n.walkable) ? Gizmos.color : Color.red;
                Gizmos.DrawCube(n.worldPosition, Vector3.one * (nodeRadius));
            }
        }
    }
}
