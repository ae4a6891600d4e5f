/*
 * Sets up a level scene. Awake optionally seeds Unity's random generator, creates and configures a
 * Units component, and fills it with randomly placed units for each faction. Start, which Unity
 * runs after Awake, wires an IssueCommand to those units and the HUD, then spawns the player's
 * cells and a hunter inside the map bounds. The HUD names are prepared before any unit is added.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public GameObject[] unitPrefabs;

    public Units units;
    public MakeMap makeMap;
    public SpawnNewUnit spawner;
    public IssueCommand command;
    public DrawHUD drawHUD;
    public MyFogOfWar fOW;

    public GameObject selectionCirclePrefab;
    public float boundx = 1000.0f;
    public float boundy = 1000.0f;
    public float boundz = 1000.0f;
    public int factions = 5;
    public int playerFaction = 0;
    public int maxCellsOnSpawn = 5;
    public int minCellsOnSpawn = 3;
    public int seed = 0;

    private void Awake()
    {
        // A seed of 0 leaves the generator unseeded, so only non-zero seeds make runs repeatable.
        if (seed != 0) Random.InitState(seed);
        SpawnLevel();
    }

    void Start()
    {
        InstantiateCommand();
        Populate();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Adds a fresh Units component on each call and wires it to the map, spawner and HUD that the
    /// other methods share.
    /// </summary>
    public Units SetupUnits()
    {
        InitHUD();//Setup how factions are displayed as text to player
        units = gameObject.AddComponent<Units>();
        units.SetFactions(factions);
        units.map = makeMap;//This is map scaling
        units.spawner = spawner;
        units.drawHUD = drawHUD;
        return units;
    }

    public void SpawnLevel()
    {
        units = SetupUnits();
        for (int i = 0; i < factions; i++)
        {
            // Faction i gets 100 + 600 * i units. With 5 factions the counts are 100, 700, 1300,
            // 1900 and 2500, 6500 in total, each placed uniformly inside a box of boundx by boundy
            // by boundz centred on the origin.
            for (int j = 0; j < 100 + i * 600; j++)
            {
                GameObject g = Instantiate(unitPrefabs[1]);
                units.AddUnit(g.GetComponent<Unit>(), i); //This is to add to units, easily can be moved to unit.cs, for speed
                g.transform.position = new Vector3(UnityEngine.Random.Range(-boundx / 2, boundx / 2), UnityEngine.Random.Range(-boundy / 2, boundy / 2), UnityEngine.Random.Range(-boundz / 2, boundz / 2));
                g.GetComponent<Unit>().id = i;
                g.GetComponent<Unit>().units = units;
                g.GetComponent<Unit>().idleMovement = true;
            }
        }
    }

    public void Restart()
    {
        //Remove all units from unit grid
        units.Clear();
    }

    public void InstantiateCommand()
    {
        GUIutils.Tex();//Putting here because its here, feel free to prove wrong
        // Reuses an IssueCommand already on this object instead of adding a second one; the HUD
        // keeps a back reference to it.
        command = gameObject.GetComponent<IssueCommand>();
        if (command == null)
        {
            command = gameObject.AddComponent<IssueCommand>();
        }
        command.faction = playerFaction;
        command.units = units;
        command.selectionCirclePrefab = selectionCirclePrefab;
        command.drawHUD = drawHUD;
        drawHUD.ic = command;
    }

    public void Populate()
    {
        // The integer overload of Random.Range excludes the maximum, so with the defaults 3 and 5
        // this yields 3 or 4 cells.
        int cellsToSpawn = Random.Range(minCellsOnSpawn, maxCellsOnSpawn);
        //Player
        for (int i = 0; i < cellsToSpawn; i++)
        {
            GameObject g = spawner.SpawnCellPrefab(0);
            Unit u = g.GetComponent<Unit>();
            units.AddUnit(u, 0);
            u.id = 0; //This is to add to units, easily can be moved to unit.cs, for speed
            u.moveSpeed = 0.5f;
            u.units = units;
            u.idleMovement = true;
            // Integer division: 5 / 3 and 5 / 4 both give 1. The radius then keeps the cell inside
            // the map extents on x and y.
            u.radius = maxCellsOnSpawn / cellsToSpawn;
            g.GetComponent<Renderer>().SetImageAsTexture(CellSkinGenerator.FilledCircle(32));
            g.transform.position = new Vector3(Random.Range(-makeMap.mapWidth / 2 + u.radius, makeMap.mapWidth / 2 - u.radius), Random.Range(-makeMap.mapHeight / 2 + u.radius, makeMap.mapHeight / 2 - u.radius), 0);
        }

        for(int i= 0; i<1; i++){
            SpawnHunter(300, 600);
        }
    }


    /// <summary>
    /// Hunters get id -1 and are added without a faction index; they attack neutrals, roam idly and
    /// do not replicate.
    /// </summary>
    public void SpawnHunter(float min, float max)
    {
        GameObject g = spawner.SpawnCellPrefab(0);
        Cell c = g.GetComponent<Cell>();
        c.id = -1;
        c.units = units;
        units.AddUnit(c);//Hunters belong to neutral
        c.attackNeutral = true;
        c.idleMovement = true;
        c.replicate = false;
        g.GetComponent<Renderer>().SetImageAsTexture(CellSkinGenerator.FilledCircle(32));
        g.transform.position = new Vector3(Random.Range(-makeMap.mapWidth / 2 + c.radius, makeMap.mapWidth / 2 - c.radius), Random.Range(-makeMap.mapHeight / 2 + c.radius, makeMap.mapHeight / 2 - c.radius), 0);
    }

    public void InitHUD()
    {
        // Rebuilds the names only when the faction count changes. Index 0 is the player, index 1
        // the rogue faction, and the rest are numbered, for example "Faction 2".
        if (drawHUD.amounts == null || drawHUD.amounts.Length != factions)
        {
            drawHUD.amounts = new double[factions];
            drawHUD.resources = new string[factions];
            drawHUD.resources[0] = "Player";
            for (int i = 1; i < factions; i++)
            {
                if (i == 1)
                    drawHUD.resources[1] = "Rogue";
                else
                    drawHUD.resources[i] = "Faction " + i;
            }
            drawHUD.CreateHUD();
        }
    }
}
