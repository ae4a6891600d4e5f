/*
 * Builds the Ocean scene fresh for each test and checks the water tiles loaded around the player's
 * boat, how the boat and other floaters ride the wave, key steering and tilt correction, and enemy
 * spawning. The constructor finds the boat by its "Player" tag and keeps its TerrainLoader and
 * Rigidbody. Depth rebuilds the wave height from the loader's counter, sizes and offset, so tests
 * can compare a position with the water. Press waits until the boat can steer before it holds a
 * key.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OceanSceneTests
{
    readonly UnitMapper mapper;
    readonly GameObject boat;
    readonly TerrainLoader loader;
    readonly Rigidbody rb;

    public OceanSceneTests()
    {
        StandIn.Reset();
        mapper = Scenes.Ocean();
        boat = GameObject.FindGameObjectWithTag("Player");
        loader = boat.GetComponent<TerrainLoader>();
        rb = boat.GetComponent<Rigidbody>();
    }

    static TerrainSection[] Tiles => Object.FindObjectsOfType<TerrainSection>();

    // How far p lies under the wave.
    float Depth(Vector3 p) => Mathf.PerlinNoise((p.x + loader.counter) / loader.xSize + loader.offset,
        (p.z + loader.counter) / loader.zSize + loader.offset) * loader.ySize - p.y;

    // Keys steer only while the boat is not more than 2 above the wave. Z is read in Update and
    // handled in the next frame's physics step.
    void Press(KeyCode key)
    {
        // At least one frame runs, then more while isUnder holds, that is while the boat is over 2
        // above the wave.
        do StandIn.Frame(); while (loader.isUnder(boat.transform.position));
        Input.SetKey(key, true);
        StandIn.Frame();
        Input.SetKey(key, false);
        StandIn.Frame();
    }

    [Fact]
    public void WaterLoadsAroundTheBoatMovesAndFollowsIt()
    {
        StandIn.Frame();
        TerrainSection[] tiles = Tiles;
        // One frame loads 13 tiles, each mesh a 17 by 17 grid of vertices, with a 16-pixel texture
        // whose pixel (5, 5) has blue above 0.75.
        Assert.Equal(13, tiles.Length);
        Assert.All(tiles, t => Assert.Equal(17 * 17, t.mf.mesh.vertices.Length));
        Texture2D tex = (Texture2D)tiles[0].mr.material.mainTexture;
        Assert.True(tex.width == 16 && tex.GetPixel(5, 5).b > 0.75f);
        Vector3[] wave = tiles[0].mf.mesh.vertices;
        StandIn.Frame();
        // The counter reads 2 after two frames, and the tile's vertices change with it, so the
        // wave moves.
        Assert.Equal(2, loader.counter);
        Assert.NotEqual(wave, tiles[0].mf.mesh.vertices);

        // Forty frames of W and a 700-frame coast carry the boat far enough that a tile at z = 384
        // is loaded while tiles at least 384 (2·128 + 2·64) away still remain; ten more frames
        // remove them all.
        Input.SetKey(KeyCode.W, true);
        StandIn.Frames(40);
        Input.SetKey(KeyCode.W, false);
        StandIn.Frames(700);
        bool Behind(TerrainSection t) => (new Vector3(t.pos.x, t.pos.y, t.pos.z) - boat.transform.position).magnitude >= 2 * 128 + 2 * 64;
        Assert.Contains(Tiles, t => t.pos.z == 384);
        Assert.Contains(Tiles, Behind);
        StandIn.Frames(10);
        Assert.DoesNotContain(Tiles, Behind);
    }

    [Fact]
    public void EachFloaterIsSteppedOnceAFrameAndTheBoatFloats()
    {
        for (int i = 0; i < 400; i++)
        {
            StandIn.Frame();
            Assert.InRange(Depth(boat.transform.position), -60, 60);
        }
        // Each floater is registered once: four entries, none repeated.
        Assert.Equal(loader.things.Distinct(), loader.things);
        Assert.Equal(4, loader.things.Count);

        // Under water and rising fast, the lift turns to a capped pull down: 4 points of mass * 10.
        while (Depth(boat.transform.position) < 1) StandIn.Frame();
        // With the default gravity of -9.81 and a 0.02 step, the expected change is (-40 - 9.81) ×
        // 0.02, about -0.996 in one frame.
        rb.velocity = new Vector3(0, 10, 0);
        StandIn.Frame();
        float v = rb.velocity.y;
        StandIn.Frame();
        Assert.Equal((-4 * 10 + Physics.gravity.y) * Time.fixedDeltaTime, rb.velocity.y - v, 3);
    }

    [Fact]
    public void PlayerSteersWithKeysWhileAfloatOnly()
    {
        // By frame 110 an enemy has spawned. After each press the boat holds the asserted value: 4
        // forward after W, 0 after S, yaw rate 1 after D and -1 after A.
        StandIn.Frames(110);
        Rigidbody enemy = mapper.all[1].GetComponent<Rigidbody>();
        Press(KeyCode.W);
        Assert.Equal(4, rb.velocity.z, 3);
        Press(KeyCode.S);
        Assert.Equal(0, rb.velocity.z, 3);
        Press(KeyCode.D);
        Assert.Equal(1, rb.angularVelocity.y, 3);
        Press(KeyCode.A);
        Assert.Equal(-1, rb.angularVelocity.y, 3);
        Press(KeyCode.Z);
        PropelledShip ship = boat.GetComponent<PropelledShip>();
        // Z toggles lockXZ: unlocked, the boat can pitch; relocking freezes x and z rotation,
        // zeroes those angles and stops the spin.
        Assert.True(!ship.lockXZ && rb.constraints == RigidbodyConstraints.None);
        StandIn.Frames(50);
        Assert.NotEqual(0, boat.transform.eulerAngles.x);
        Press(KeyCode.Z);
        Assert.True(ship.lockXZ && rb.constraints == (RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ));
        Assert.True(boat.transform.eulerAngles.x == 0 && boat.transform.eulerAngles.z == 0 && rb.angularVelocity == Vector3.zero);

        while (!loader.isUnder(boat.transform.position)) StandIn.Frame();
        // Once the boat is more than 2 above the wave, holding W leaves its forward speed
        // unchanged; the enemy, never steered by keys, stays still and locked.
        float speed = rb.velocity.z;
        Input.SetKey(KeyCode.W, true);
        StandIn.Frame();
        Assert.Equal(speed, rb.velocity.z);
        StandIn.Frames(100);
        Assert.Equal(0, enemy.velocity.z);
        Assert.True(enemy.GetComponent<PropelledShip>().lockXZ);
    }

    [Fact]
    public void MapperSpawnsFloatingEnemiesNearThePlayer()
    {
        // The mapper starts with the player alone and adds one untagged enemy by frame 110, 100 to
        // 1000 out on x and z and sharing the player's loader; Floaters gives each ship's
        // PointForce in that order.
        Assert.Same(boat, mapper.player);
        Assert.Single(mapper.all);
        StandIn.Frames(110);
        Assert.Equal(2, mapper.all.Count);
        Health enemy = mapper.all[1];
        Assert.Equal("Untagged", enemy.tag);
        Assert.InRange(enemy.transform.position.x, 100, 1000);
        Assert.InRange(enemy.transform.position.z, 100, 1000);
        Assert.Same(loader, enemy.GetComponent<PropelledShip>().tL);
        Assert.Equal(new[] { boat.GetComponentInChildren<PointForce>(), enemy.GetComponentInChildren<PointForce>() }, mapper.Floaters());
        for (int i = 0; i < 300; i++)
        {
            StandIn.Frame();
            Assert.InRange(Depth(enemy.transform.position), -60, 60);
        }
    }

    [Fact]
    public void FloatBodyFallsByItsWeightThenLiftAndDragSlowItsSinking()
    {
        UnityFloat body = Object.FindObjectOfType<UnityFloat>();
        StandIn.Frame();
        Vector3 v = body.rb.velocity;
        StandIn.Frame();
        // In the air one frame changes the velocity by gravity alone, -9.81 × 0.02.
        Assert.Equal(-9.81f * 0.02f, body.rb.velocity.y - v.y, 4);
        while (body.transform.position.y > -3) StandIn.Frame();
        v = body.rb.velocity;
        StandIn.Frame();
        // Below y = -3 the change reads as (1000 - 1040) × 9.81 less 0.5 times the velocity, over
        // 1040, times the step: for v.y = -2 that is (-392.4 + 1) / 1040 × 0.02, about -0.0075.
        Assert.Equal(((1000 - 1040) * 9.81f - 0.5f * v.y) / 1040 * 0.02f, body.rb.velocity.y - v.y, 4);
        Assert.True(body.rb.velocity.x > v.x);
        // Lifted at its submerged corners while it crossed y = 0, the tilted body turned.
        Assert.True(body.rb.angularVelocity.z > 0.05f);
    }

    [Fact]
    public void IsUnderOnlyMoreThanTwoAboveTheWave()
    {
        StandIn.Frame();
        float wave = Depth(new Vector3(40, 0, -70));
        // isUnder switches between 1.99 and 2.01 above the wave height at (40, -70).
        Assert.False(loader.isUnder(new Vector3(40, wave + 1.99f, -70)));
        Assert.True(loader.isUnder(new Vector3(40, wave + 2.01f, -70)));
    }

    [Fact]
    public void TilesLoadNearestFirst()
    {
        StandIn.Frame();
        // Squared distance on x and z sorts tiles the same as distance, without a square root; the
        // list must already be nearest first.
        int[] distances = Tiles.Select(t => t.pos.x * t.pos.x + t.pos.z * t.pos.z).ToArray();
        Assert.Equal(distances.OrderBy(d => d), distances);
    }

    [Fact]
    public void TiltPastFifteenDegreesIsPushedBackInsideIsLeft()
    {
        // With two physics steps a frame, one press still unlocks once.
        Time.fixedDeltaTime = 0.01f;
        Press(KeyCode.Z);
        Time.fixedDeltaTime = 0.02f;
        Assert.False(boat.GetComponent<PropelledShip>().lockXZ);
        // Pitch 20 gets a push of -1 on x and roll 340, that is -20, +1 on z; tilts of 10 and -10
        // are within 15 degrees and get none.
        foreach ((Vector3 tilt, Vector3 push) in new[] {
            (new Vector3(20, 0, 0), new Vector3(-1, 0, 0)), (new Vector3(0, 0, 340), new Vector3(0, 0, 1)),
            (new Vector3(10, 0, 350), Vector3.zero) })
        {
            boat.transform.eulerAngles = tilt;
            rb.angularVelocity = Vector3.zero;
            StandIn.Frame();
            Assert.True((rb.angularVelocity - push).magnitude < 0.05f, rb.angularVelocity.ToString());
        }
    }
}
