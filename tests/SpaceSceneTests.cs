/*
 * Tests of the space scene that step frames through StandIn and check ship AI targeting, movement
 * and gunfire, the player's keyboard and mouse controls, and the speed-to-target curve. Each test
 * builds the level with Scenes.Space and places ships through the Ship helper, which files each
 * ship in the level's unit registry under its faction id. It then runs frames and asserts on ship
 * fields, rigidbody velocity, HUD text or captured console output. xUnit makes a new instance for
 * every test, so the constructor's StandIn.Reset runs before each one.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SpaceSceneTests
{
    public SpaceSceneTests() => StandIn.Reset();

    // A ship placed by hand as LevelManager spawns them, far from the others.
    static SpaceShip_Unit Ship(LevelManager level, int id, Vector3 position)
    {
        SpaceShip_Unit ship = UnityEngine.Object.Instantiate(level.unitPrefabs[1]).GetComponent<SpaceShip_Unit>();
        // AddUnit files the ship under its faction id, which is what CheckID and
        // GetEnemyUnitInRange compare. The units field set below points the ship back at that same
        // registry.
        level.units.AddUnit(ship, id);
        ship.transform.position = position;
        ship.id = id;
        ship.units = level.units;
        ship.idleMovement = true;
        return ship;
    }

    [Fact]
    public void AiShipTargetsNearestEnemyFliesToOrdersThenTargetAndFires()
    {
        LevelManager level = Scenes.Space();
        // Faction 1 here, with enemies of faction 0 at distances 6 and 8, so near is the nearest.
        // lone sits 2000 units from every other ship, so it should find nothing.
        SpaceShip_Unit ship = Ship(level, 1, new Vector3(0, 0, 1000));
        SpaceShip_Unit near = Ship(level, 0, new Vector3(6, 0, 1000));
        Ship(level, 0, new Vector3(0, -8, 1000));
        SpaceShip_Unit lone = Ship(level, 1, new Vector3(0, 0, -1000));
        // Console.Out is swapped to catch the "No target found" message, and the finally block
        // restores it even if a frame throws.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { StandIn.Frames(3); } finally { Console.SetOut(console); }

        Assert.Equal(0.5f, ship.timeBetweenAttacks);
        Assert.Same(near, ship.target);
        Assert.Null(lone.target);
        Assert.Contains("No target found", log.ToString());
        // With no target, lone still picks a destination other than its own position.
        Assert.NotEqual(new Vector3(0, 0, -1000), lone.movingToo);
        Assert.Equal(near.transform.position, ship.movingToo);
        // Within 4 x TargetDist of its target it stops.
        Assert.Equal(Vector3.zero, ship.GetComponent<Rigidbody>().velocity);

        // A move order 100 units ahead replaces the target as the destination. Ending within 99
        // units of it after 27 frames shows the ship moved, and near's health below 10 shows it
        // was hit along the way.
        Vector3 order = new Vector3(0, 0, 1100);
        ship.MoveTo(order, true);
        StandIn.Frames(27);
        Assert.Equal(order, ship.movingToo);
        Assert.True((order - ship.transform.position).magnitude < 99);
        Assert.True(near.health < 10);
    }

    [Fact]
    public void GunHitsKillAnEnemyButNeverTheSameFaction()
    {
        LevelManager level = Scenes.Space();
        SpaceShip_Unit shooter = Ship(level, 1, new Vector3(0, 0, 1000));
        // The enemy is 5 units from the shooter. Its damage is 0, so any loss in the shooter's
        // health could only come from its own faction.
        SpaceShip_Unit enemy = Ship(level, 0, new Vector3(5, 0, 1000));
        // Its shots at the enemy pass through the shooter.
        Ship(level, 1, new Vector3(-3, 0, 1000));
        shooter.damage = 5;
        enemy.damage = 0;

        StandIn.Frames(30);
        // 10 falling to 5 is one hit of the shooter's damage 5. The shooter keeps all of its 10.
        Assert.Equal(5, enemy.health);
        Assert.Equal(10, shooter.health);

        StandIn.Frames(25);
        // Unity's overloaded == makes a destroyed object equal null.
        Assert.True(enemy == null);
        Assert.DoesNotContain(level.units.unitFactions[0], u => ReferenceEquals(u, enemy));
        // The HUD's first line counts faction 0's ships, so it must change when the enemy leaves
        // that list.
        Assert.Equal("Player: " + level.units.unitFactions[0].Count, level.drawHUD.text[0].text);
    }

    [Fact]
    public void PlayerSteersThrustsAndFiresWithKeysAndMouse()
    {
        LevelManager level = Scenes.Space();
        PlayerUnit player = UnityEngine.Object.FindObjectOfType<PlayerUnit>();
        Assert.Equal(Vector3.zero, player.transform.position);
        player.transform.position = new Vector3(0, 0, -1000);
        Transform t = player.transform;

        // The rotation is reset to identity first, so each check measures only the turn from this
        // press: 3 frames held, then 1 frame released.
        void Turn(Action press, Action release, Func<bool> turned)
        {
            t.rotation = Quaternion.identity;
            press();
            StandIn.Frames(3);
            release();
            StandIn.Frames(1);
            Assert.True(turned());
        }
        void Key(KeyCode key, Func<bool> turned) => Turn(() => Input.SetKey(key, true), () => Input.SetKey(key, false), turned);
        // W and S pitch the nose up and down, A and D yaw it left and right, and Q and E roll,
        // which shows as the local up tilting along x.
        Key(KeyCode.W, () => t.forward.y > 0.01f);
        Key(KeyCode.S, () => t.forward.y < -0.01f);
        Key(KeyCode.A, () => t.forward.x < -0.01f);
        Key(KeyCode.D, () => t.forward.x > 0.01f);
        Key(KeyCode.Q, () => (t.rotation * Vector3.up).x < -0.01f);
        Key(KeyCode.E, () => (t.rotation * Vector3.up).x > 0.01f);

        // Firing while the mouse moves is a drag that selects the faction's ships, which are no
        // Cells: the right button's move order throws, is logged, and the ship still steers.
        Input.SetMouseButton(0, true);
        StandIn.Frame();
        Input.mousePosition = new Vector3(Screen.width, Screen.height, 0);
        StandIn.Frame();
        Input.SetMouseButton(0, false);
        StandIn.Frame();
        Assert.Contains(level.command.selectedObjects, u => !(u is Cell));
        TextWriter errors = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        // With the mouse left at the top-right corner, the right button turns the ship to the
        // right and up even though the move order fails.
        try { Turn(() => Input.SetMouseButton(1, true), () => Input.SetMouseButton(1, false), () => t.forward.x > 0.01f && t.forward.y > 0.01f); }
        finally { Console.SetError(errors); }
        Assert.Contains("InvalidCastException", log.ToString());

        t.rotation = Quaternion.identity;
        Input.SetKey(KeyCode.Space, true);
        StandIn.Frames(2);
        // Space alone gives 10 along z. Adding Tab raises this to 30, and releasing both stops the
        // ship within two frames.
        Assert.Equal(new Vector3(0, 0, 10), player.self.velocity);
        Input.SetKey(KeyCode.Tab, true);
        StandIn.Frames(2);
        Assert.Equal(new Vector3(0, 0, 30), player.self.velocity);
        Input.SetKey(KeyCode.Space, false);
        Input.SetKey(KeyCode.Tab, false);
        StandIn.Frames(2);
        Assert.Equal(Vector3.zero, player.self.velocity);

        // Held for 20 frames, the gun fires once: its reload is 0.5 s.
        SpaceShip_Unit enemy = Ship(level, 1, t.position + new Vector3(0, 0, 5));
        Input.SetMouseButton(0, true);
        StandIn.Frames(20);
        Assert.Equal(9, enemy.health);
        Assert.InRange(player.cooldown, 0.01f, 0.49f);

        UnityEngine.Object.Destroy(player.gameObject);
        StandIn.Frame();
        // After the player is destroyed, it is still listed in faction 0.
        Assert.Contains(level.units.unitFactions[0], u => ReferenceEquals(u, player));
    }

    [Fact]
    public void SpeedToTargetIsFullBeyondSlowDistLinearBetweenAndZeroInsideStopDist()
    {
        Rigidbody rb = new GameObject().AddComponent<Rigidbody>();
        // The arguments are maximum speed 10, slow distance 8 and stop distance 4. At distance 9
        // the speed is full. At 6 it is (6-4)/(8-4) × 10 = 5, and the rigidbody is given that
        // speed toward the target. At 3, inside the stop distance, it is 0.
        Assert.Equal(10, SpaceShipMovement.SpeedToTarget(rb, Vector3.zero, new Vector3(0, 0, 9), 10, 8, 4));
        Assert.Equal(5, SpaceShipMovement.SpeedToTarget(rb, Vector3.zero, new Vector3(0, 0, 6), 10, 8, 4));
        Assert.Equal(new Vector3(0, 0, 5), rb.velocity);
        Assert.Equal(0, SpaceShipMovement.SpeedToTarget(rb, Vector3.zero, new Vector3(0, 0, 3), 10, 8, 4));
    }

    [Fact]
    public void SameFactionIsNoEnemyAndNothingInSightGivesNoTarget()
    {
        LevelManager level = Scenes.Space();
        SpaceShip_Unit ship = Ship(level, 1, new Vector3(0, 0, 1000));
        SpaceShip_Unit friend = Ship(level, 1, new Vector3(1, 0, 1000));
        // Two ships of faction 1 are not enemies, so the ship finds no enemy in range.
        Assert.False(ship.CheckID(friend));
        Assert.Null(level.units.GetEnemyUnitInRange(ship));
    }
}
