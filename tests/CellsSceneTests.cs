/*
 * Runs the Cells scene through simulated frames and input, and checks the spawned factions and HUD
 * counts, drag selection, move orders, the idle toggle, the menu and song list, camera limits, the
 * map and the spawner. xUnit makes a new instance for each test, so the constructor resets the
 * shared engine state and builds a fresh scene every time. ScreenPoint maps world positions to
 * pixels, Drag and Press hold mouse buttons or keys across frames, and Click fires a named
 * button's handlers directly. Parallel runs are disabled because Input, Time, Camera.main and
 * Console.Out are static and shared by all tests.
 */
using System;
using System.IO;
using System.Linq;
using MyExtensions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CellsSceneTests
{
    readonly LevelManager level;

    /// <summary>
    /// Reset comes first so that state an earlier test left in the shared statics does not leak in;
    /// the single frame lets the scene's start-up run before any assertion.
    /// </summary>
    public CellsSceneTests()
    {
        StandIn.Reset();
        level = Scenes.Cells();
        StandIn.Frame();
    }

    /// <summary>
    /// Faction 0 holds the player's units; ToArray takes a snapshot, so units added later are not
    /// in it.
    /// </summary>
    static Unit[] Player(LevelManager l) => l.units.unitFactions[0].ToArray();

    /// <summary>
    /// Viewport coordinates run from 0 to 1, so they are scaled by the screen size and z is
    /// dropped: viewport (0.5, 0.25) on an 800 by 600 screen gives pixel (400, 150).
    /// </summary>
    static Vector3 ScreenPoint(Vector3 world)
    {
        Vector3 v = Camera.main.WorldToViewportPoint(world);
        return new Vector3(v.x * Screen.width, v.y * Screen.height, 0);
    }

    /// <summary>
    /// The three frames let the game see the button go down at from, the cursor move to to, and the
    /// button come up, in that order; the selection is logged to the console, so that output is
    /// captured and returned before the old writer is put back.
    /// </summary>
    static string Drag(Vector3 from, Vector3 to)
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        Input.mousePosition = from;
        Input.SetMouseButton(0, true);
        StandIn.Frame();
        Input.mousePosition = to;
        StandIn.Frame();
        Input.SetMouseButton(0, false);
        StandIn.Frame();
        Console.SetOut(console);
        return log.ToString();
    }

    /// <summary>
    /// The key is held for exactly one frame and released without running another, so the release
    /// is only seen on the caller's next frame.
    /// </summary>
    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        StandIn.Frame();
        Input.SetKey(key, false);
    }

    /// <summary>
    /// Single fails the test if no button or more than one button has that name; the handlers run
    /// without any mouse input.
    /// </summary>
    static void Click(string button) =>
        UnityEngine.Object.FindObjectsOfType<Button>().Single(b => b.name == button).onClick.Invoke();

    [Fact]
    public void LevelStartSpawnsEachFactionInsideItsBoundsAndTheHudCountsThem()
    {
        Units units = level.units;
        Assert.Equal(700, units.unitFactions[1].Count);
        Assert.Equal(1300, units.unitFactions[2].Count);
        // Faction 2 must lie in the square from -50 to 50 on x and y, on the plane z = 0.
        Assert.All(units.unitFactions[2], u => Assert.True(Math.Abs(u.transform.position.x) <= 50 && Math.Abs(u.transform.position.y) <= 50 && u.transform.position.z == 0));
        string[] names = { "Player", "Rogue", "Faction 2" };
        for (int i = 0; i < 3; i++)
        {
            // HUD line i reads the faction's name, a colon and its current count, e.g. "Rogue:
            // 700".
            Assert.Equal(names[i] + ": " + units.unitFactions[i].Count, level.drawHUD.text[i].text);
        }

        // A non-zero seed repeats the same spawn.
        Vector3[] Spawn()
        {
            // The object starts inactive so that seed, factions, prefabs and HUD are all set
            // before the LevelManager is enabled; SetActive(true) then spawns one faction with
            // seed 7, and two such runs must match.
            GameObject g = new GameObject("Seeded");
            g.SetActive(false);
            LevelManager seeded = g.AddComponent<LevelManager>();
            seeded.unitPrefabs = level.unitPrefabs;
            seeded.drawHUD = level.drawHUD;
            seeded.factions = 1;
            seeded.seed = 7;
            g.SetActive(true);
            return seeded.units.unitFactions[0].Select(u => u.transform.position).ToArray();
        }
        Assert.Equal(Spawn(), Spawn());
    }

    [Fact]
    public void TheLevelStartsWithPlayerCellsAndAHunter()
    {
        // Player cells with a main texture are the skinned ones: three or four of them on top of
        // 100 plain cells.
        Unit[] skinned = Player(level).Where(u => u.GetComponent<Renderer>().material.mainTexture != null).ToArray();
        Assert.InRange(skinned.Length, 3, 4);
        Assert.Equal(100 + skinned.Length, Player(level).Length);
        Cell hunter = Assert.IsType<Cell>(Assert.Single(level.units.neutral));
        Assert.Equal(-1, hunter.id);
        Assert.True(hunter.attackNeutral && !hunter.replicate);
        // The HUD and the level share one command object, and the command works on the level's own
        // units.
        Assert.Same(level.command, level.drawHUD.ic);
        Assert.Same(level.units, level.command.units);
    }

    [Fact]
    public void DraggingOverAPlayerCellSelectsIt()
    {
        Unit cell = Player(level)[0];
        Vector3 at = ScreenPoint(cell.transform.position);
        // A 6-pixel box centred on the cell's screen point encloses it; every unit selected must
        // be the player's (id 0), and the log gives the count followed by "Cell(Clone)".
        string log = Drag(at - new Vector3(3, 3, 0), at + new Vector3(3, 3, 0));

        Assert.Contains(cell, level.command.selectedObjects);
        Assert.True(cell.isSelected);
        Assert.All(level.command.selectedObjects, u => Assert.Equal(0, u.id));
        Assert.Contains("Selecting " + level.command.selectedObjects.Count + " Units-> Cell(Clone)", log);

        // A drag that holds no unit selects nothing.
        Assert.Contains("Selecting 0 Units", Drag(new Vector3(1, 1, 0), new Vector3(1, 1, 0)));
        // A new drag replaces the old selection and clears the cell's isSelected flag.
        Assert.Empty(level.command.selectedObjects);
        Assert.False(cell.isSelected);
    }

    [Fact]
    public void ARightClickSendsTheSelectedCellsToThePointHit()
    {
        Vector3 centre = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Input.mousePosition = centre;
        Input.SetMouseButton(1, true);
        StandIn.Frame();
        Input.SetMouseButton(1, false);
        // Nothing is selected yet, so nothing moves there.
        Assert.DoesNotContain(Player(level), u => u.movingToo == Vector3.zero);

        // Dragging over the whole screen selects every player cell in view; the order below then
        // shows that the point hit at the screen centre is the origin.
        Drag(Vector3.zero, new Vector3(Screen.width, Screen.height, 0));
        Unit cell = level.command.selectedObjects[0];
        Input.mousePosition = centre;
        Input.SetMouseButton(1, true);
        StandIn.Frame();
        Input.SetMouseButton(1, false);
        Assert.All(level.command.selectedObjects, u => Assert.True(u.movingToo == Vector3.zero));
        float before = cell.transform.position.magnitude;
        StandIn.Frames(10);
        // Ten frames move the cell straight toward the origin by moveSpeed per physics step, one
        // step per frame: moveSpeed 5 with a 0.02 step brings it 1 unit closer.
        Assert.Equal(before - 10 * cell.moveSpeed * Time.fixedDeltaTime, cell.transform.position.magnitude, 0.01f);

        // With Left Control held the point is queued behind the others.
        Input.SetKey(KeyCode.LeftControl, true);
        // movingToo stays at the origin and the point at x = 10 becomes the only queued order.
        Input.mousePosition = ScreenPoint(new Vector3(10, 0, 0));
        Input.SetMouseButton(1, true);
        StandIn.Frame();
        Assert.True(cell.movingToo == Vector3.zero);
        Assert.Equal(10, cell.orders.Single().x, 3);
    }

    [Fact]
    public void TheIdleToggleStopsOrLetsTheSelectedCellsWander()
    {
        Drag(Vector3.zero, new Vector3(Screen.width, Screen.height, 0));
        Unit cell = level.command.selectedObjects[0];

        Press(KeyCode.I);
        Assert.Equal("Wandering", level.drawHUD.texts[0].text);
        Assert.False(cell.idleMovement);
        cell.movingToo = cell.transform.position;
        StandIn.Frame();
        Assert.True(cell.movingToo == cell.transform.position);

        // The Idle button turns idleMovement back on; on the next frame a new target is picked
        // more than zero and at most sight away.
        Click("Idle Button");
        Assert.Equal("Idle", level.drawHUD.texts[0].text);
        Assert.True(cell.idleMovement);
        StandIn.Frame();
        Assert.InRange((cell.movingToo - cell.transform.position).magnitude, 0.0001f, cell.sight);
    }

    [Fact]
    public void TheMenuShowsPausesPlaysSongsRestartsAndQuits()
    {
        CanvasGroup overlay = level.drawHUD.GetComponent<CanvasGroup>();
        // The menu button toggles the HUD's CanvasGroup, hiding it (alpha 0, not interactable) and
        // then showing it again.
        Click("Menu Button");
        Assert.True(overlay.alpha == 0 && !overlay.interactable);
        Click("Menu Button");
        Assert.True(overlay.alpha == 1 && overlay.interactable);

        // With timeScale 0, five frames leave positions unchanged; P and Pause each toggle the
        // scale between 0 and 1.
        Click("Pause Button");
        Assert.Equal(0, Time.timeScale);
        Vector3 still = Player(level)[0].transform.position;
        StandIn.Frames(5);
        Assert.Equal(still, Player(level)[0].transform.position);
        Press(KeyCode.P);
        Assert.Equal(1, Time.timeScale);
        Press(KeyCode.Pause);
        Assert.Equal(0, Time.timeScale);

        SongList songs = level.drawHUD.GetComponent<SongList>();
        Dropdown dropdown = UnityEngine.Object.FindObjectOfType<Dropdown>();
        Assert.Equal(new[] { "Cell Song", "Ocean Song" }, dropdown.options.Select(o => o.text));
        // Setting value fires onValueChanged, which must start the second song on the AudioSource.
        dropdown.value = 1;
        AudioSource source = songs.GetComponent<AudioSource>();
        Assert.True(source.isPlaying && source.clip == songs.Songs[1]);
        // Clearing the list GetList returns must not affect GetSongByName, which still finds the
        // clip and gives null for an unknown name.
        songs.GetList().Clear();
        Assert.Same(songs.Songs[1], songs.GetSongByName("Ocean Song"));
        Assert.Null(songs.GetSongByName("No Song"));

        // CreateDropDown builds a Dropdown under the HUD and returns its Text, found at or below
        // that Dropdown, whose Image is the target graphic.
        Text label = new GameObject("Song Box").CreateDropDown(level.drawHUD.GetComponent<Canvas>(), level.drawHUD.font);
        Dropdown box = label.GetComponentInParent<Dropdown>();
        Assert.Same(box.GetComponent<Image>(), box.targetGraphic);
        Assert.Same(level.drawHUD.transform, box.transform.parent);

        // After a restart and one frame no Cell objects remain and the player's HUD count is back
        // to 0.
        level.drawHUD.menu.RestartGame();
        StandIn.Frame();
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Cell>());
        Assert.Equal("Player: 0", level.drawHUD.text[0].text);

        Click("Quit Button");
        Assert.True(StandIn.QuitRequested);
    }

    [Fact]
    public void EscapeQuits()
    {
        Press(KeyCode.Escape);
        Assert.True(StandIn.QuitRequested);
    }

    [Fact]
    public void TheCameraPansZoomsAndStaysInBounds()
    {
        Transform cam = Camera.main.transform;
        Input.SetKey(KeyCode.LeftArrow, true);
        StandIn.Frames(100);
        Input.SetKey(KeyCode.LeftArrow, false);
        // A hundred frames of the left arrow drive the camera to its limit, x = -64, within one
        // unit.
        Assert.Equal(-64, cam.position.x, 1);

        float z = cam.position.z;
        // PageDown lowers z and a positive scroll wheel raises it; the axis is set back to 0 after
        // one frame.
        Press(KeyCode.PageDown);
        Assert.True(cam.position.z < z);
        z = cam.position.z;
        Input.SetAxis("Mouse ScrollWheel", 1);
        StandIn.Frame();
        Input.SetAxis("Mouse ScrollWheel", 0);
        Assert.True(cam.position.z > z);

        CameraMovement move = cam.GetComponent<CameraMovement>();
        // CheckBounds clamps x and y to -64..64 and z to -200..-1 and leaves values inside
        // untouched: (70, -70, 5) becomes (64, -64, -1).
        Assert.Equal(new Vector3(64, -64, -1), move.CheckBounds(new Vector3(70, -70, 5)));
        Assert.Equal(new Vector3(-64, 64, -200), move.CheckBounds(new Vector3(-70, 70, -300)));
        Assert.Equal(new Vector3(10, 10, -50), move.CheckBounds(new Vector3(10, 10, -50)));
    }

    [Fact]
    public void TheMapWearsAHeightMapAndMakesANewOneWhileRIsHeld()
    {
        MakeMap map = level.makeMap;
        Texture first = map.GetComponent<MeshRenderer>().material.mainTexture;
        Assert.Equal(16, first.width);
        Assert.Equal(new Vector3(256, 256, 1), map.transform.localScale);
        // R is held to the end of the test, and each frame while it is down puts a new texture on
        // the map's material.
        Input.SetKey(KeyCode.R, true);
        StandIn.Frame();
        Texture second = map.GetComponent<MeshRenderer>().material.mainTexture;
        StandIn.Frame();
        Assert.NotSame(first, second);
        Assert.NotSame(second, map.GetComponent<MeshRenderer>().material.mainTexture);
    }

    [Fact]
    public void TheSpawnerBuildsCellsAndClonesItsPrefabs()
    {
        SpawnNewUnit spawner = level.spawner;
        // SpawnCell builds a cell from components, while the other calls clone the first prefab of
        // their lists.
        GameObject bare = spawner.SpawnCell();
        Assert.NotNull(bare.GetComponent<Cell>());
        Assert.NotNull(bare.GetComponent<Rigidbody2D>());
        Assert.NotNull(bare.GetComponent<TestingAnimations>());
        Assert.NotNull(spawner.SpawnCellPrefab(0).GetComponent<Cell>());
        Assert.Equal("Nutrient(Clone)", spawner.SpawnItemPrefab(0).name);
        Assert.Equal(1, spawner.CellNeutralPrefabs());
    }
}
