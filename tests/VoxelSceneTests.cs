/*
 * Tests of the voxel ship scene. They cover building chunked meshes from the ship's cube
 * dictionary, applying them as textured parts with merged box colliders, buoyancy, and saving and
 * loading ships through Armada. They also check per-face drawing, collider and UV rules on Cube
 * and its subclasses. Scenes.Voxel returns the ApplyMesh component, and StartedShip runs one frame
 * before the tests read the Ship on the same object. Glass and Grass override opacity and the
 * texture tile, while sides lists the six face-neighbour offsets used to count open faces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class VoxelSceneTests
{
    public VoxelSceneTests() => StandIn.Reset();

    // Every face lets light through.
    class Glass : Cube
    {
        public override bool isOpaque(Direction direction) => false;
    }

    // The top face has its own tile.
    class Grass : Cube
    {
        public override TilePos TexturePosition(Direction direction) => new TilePos { x = direction == Direction.yPos ? 2 : 0 };
    }

    /// <summary>
    /// The order is +x, -x, +y, -y, +z, -z, with one unit step for each face of a cube.
    /// </summary>
    static readonly PosStruct[] sides = { new PosStruct(1, 0, 0), new PosStruct(-1, 0, 0), new PosStruct(0, 1, 0), new PosStruct(0, -1, 0), new PosStruct(0, 0, 1), new PosStruct(0, 0, -1) };

    static Ship StartedShip(ApplyMesh applyMesh)
    {
        // A single frame runs the scene once, after which the Ship holds its cubes and built
        // meshes.
        StandIn.Frame();
        return applyMesh.GetComponent<Ship>();
    }

    [Fact]
    public void ApplyMeshTexturesEachChunkAndCoversItsCellsWithMergedBoxes()
    {
        string png = Application.dataPath + "/UV_Map.png";
        // The old map is deleted first, so the file read below must have been written by this
        // scene run.
        File.Delete(png);
        ApplyMesh applyMesh = Scenes.Voxel();
        Ship ship = StartedShip(applyMesh);

        Texture2D saved = new Texture2D(1, 1);
        saved.LoadImage(File.ReadAllBytes(png));
        Assert.InRange(saved.GetPixels().Average(c => c.g), 0.78f, 0.86f);
        // There is one part per built mesh, each with the same vertex count and textured with
        // exactly the pixels of the saved map.
        Assert.Equal(ship.meshes.Count, applyMesh.parts.Count);
        for (int i = 0; i < applyMesh.parts.Count; i++)
        {
            GameObject part = applyMesh.parts[i];
            HashSet<Vector3> cells = new HashSet<Vector3>(ship.meshes[i].colliders);
            Assert.Equal(ship.meshes[i].verts.Count, part.GetComponent<MeshFilter>().mesh.vertices.Length);
            Texture2D tex = (Texture2D)part.GetComponent<MeshRenderer>().material.mainTexture;
            Assert.Equal(saved.GetPixels(), tex.GetPixels());

            BoxCollider[] boxes = part.GetComponentsInChildren<BoxCollider>();
            HashSet<Vector3> covered = new HashSet<Vector3>();
            foreach (BoxCollider b in boxes)
            {
                // Centre minus half the size is the box's low corner, and adding 0.5 gives the
                // centre of its lowest cell. For example, centre (1,0,0) and size (3,1,1) give low
                // (0,0,0), which covers cells x = 0, 1 and 2.
                Vector3 low = b.center - b.size / 2 + Vector3.one / 2;
                for (int x = 0; x < b.size.x; x++)
                    for (int y = 0; y < b.size.y; y++)
                        for (int z = 0; z < b.size.z; z++)
                            covered.Add(low + new Vector3(x, y, z));
            }
            // The boxes cover exactly the mesh's collider cells, and fewer than one box per 20
            // cells shows that neighbouring cells were merged.
            Assert.True(covered.SetEquals(cells));
            Assert.True(boxes.Length * 20 < cells.Count);
        }
    }

    [Fact]
    public void BuildMeshDrawsOpenFacesSplitsChunksAndFindsTheCentreOfMass()
    {
        Ship ship = StartedShip(Scenes.Voxel());

        // open counts a cube's missing neighbours, which is its number of drawn faces. Each face
        // adds 4 vertices and 6 triangle indices, and each cube with any open face adds one
        // collider.
        Func<PosStruct, int> open = p => sides.Count(s => !ship.ship.ContainsKey(new PosStruct(p.x + s.x, p.y + s.y, p.z + s.z)));
        VoxelMeshData mesh = Assert.Single(ship.meshes);
        Assert.Equal(4 * ship.ship.Keys.Sum(open), mesh.verts.Count);
        Assert.Equal(6 * ship.ship.Keys.Sum(open), mesh.triangles.Count);
        Assert.Equal(ship.ship.Keys.Count(p => open(p) > 0), mesh.colliders.Count);
        Assert.Equal(ship.ship.Count, ship.getMass());

        ship.ship.Clear();
        ship.meshes.Clear();
        // Spaced 2 apart, no two cubes touch, so each draws all 6 faces: 3000 × 24 = 72000
        // vertices. The first chunk takes 65016, which is 2709 cubes, and the second takes the
        // other 6984.
        for (int i = 0; i < 3000; i++)
            ship.ship.Add(new PosStruct(2 * i, 0, 0), new Cube());
        List<VoxelMeshData> meshes = ship.buildMesh();
        Assert.Equal(new[] { 65016, 3000 * 24 - 65016 }, meshes.Select(m => m.verts.Count));
        // The x values run 0, 2, … 5998, so their mean is 2999.
        Assert.Equal(new Vector3(2999, 0, 0), ship.centerOfMass);
    }

    [Fact]
    public void FloatingShipIsLiftedByItsSubmergedCubesAndRidesTheWaves()
    {
        Ship ship = StartedShip(Scenes.Voxel());
        // Away from the origin the lift still acts at the centre of mass and turns nothing.
        ship.transform.position = new Vector3(20, 0, 0);
        ship.floating = true;
        float before = ship.rb.velocity.y;

        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // One frame and then 300 more give the 301 logged lines counted below, one per step.
        StandIn.Frame();
        float afterOne = ship.rb.velocity.y;
        StandIn.Frames(300);
        Console.SetOut(console);

        // Each step logs the force: its lift and how many cubes are submerged.
        float[][] forces = log.ToString().Split('\n').Where(l => l.StartsWith("Position and Force:"))
            .Select(l => l.Substring(19).Split(',').Select(float.Parse).ToArray()).ToArray();
        Assert.Equal(301, forces.Length);
        Assert.Equal(ship.getMass(), ship.rb.mass);
        // The first step's change in vertical speed equals lift over mass plus gravity, times the
        // fixed step, to one decimal place.
        Assert.Equal(before + (forces[0][1] / ship.rb.mass + Physics.gravity.y) * Time.fixedDeltaTime, afterOne, 1);
        Assert.Equal(Vector3.zero, ship.rb.angularVelocity);
        // Over six seconds it rises to the water and stays in it, part of its cubes submerged.
        Assert.All(forces, f => Assert.InRange(f[3], 1, ship.ship.Count));
        Assert.InRange(forces.Last()[3], 1, ship.ship.Count - 1);
        // The final height must lie between 10 and tL.ySize.
        Assert.InRange(ship.transform.position.y, 10, ship.tL.ySize);
    }

    [Fact]
    public void ArmadaSavesShipInItsFolderAndLoadsItBack()
    {
        // A fresh temporary folder with an Armada subfolder that does not exist yet, so the first
        // load has nothing to find.
        Armada.saveFolder = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Armada");
        Ship ship = StartedShip(Scenes.Voxel());
        List<Dictionary<PosStruct, Cube>> ships = new List<Dictionary<PosStruct, Cube>>();
        // Before the first save there is no folder, so nothing is loaded.
        Assert.False(Armada.LoadAllShips(ships));

        // The ship is saved to saveFolder/Fleet/Scout, and loading returns one ship with the same
        // cube positions.
        Armada.SaveShip(new Compact(ship), "Fleet", "Scout");
        Assert.True(File.Exists(Path.Combine(Armada.saveFolder, "Fleet", "Scout")));
        Assert.True(Armada.LoadAllShips(ships));
        Assert.True(Assert.Single(ships).Keys.ToHashSet().SetEquals(ship.ship.Keys));
    }

    [Fact]
    public void GlassDrawsNoSharedFaceAndOnlyOpaqueFacesFaceGlass()
    {
        Cube glass = new Glass(), cube = new Cube();
        PosStruct a = new PosStruct(0, 0, 0), b = new PosStruct(1, 0, 0);
        foreach (Cube other in new[] { glass, cube })
        {
            Dictionary<PosStruct, Cube> pair = new Dictionary<PosStruct, Cube> { [a] = glass, [b] = other };
            VoxelMeshData vMD = new VoxelMeshData();
            foreach (KeyValuePair<PosStruct, Cube> c in pair) c.Value.getMesh(vMD, c.Key, pair);
            // Two lone cubes would draw 48 vertices. Glass beside glass drops both shared faces
            // (40). Glass beside a cube drops only the glass face, while the cube still draws its
            // face toward the glass (44).
            Assert.Equal(other == cube ? 44 : 40, vMD.verts.Count);
            Assert.Equal(2, vMD.colliders.Count);
        }

        VoxelMeshData faces = new VoxelMeshData();
        cube.setVerts(faces, a, Cube.Direction.xPos, cube);
        // A cube facing another cube adds no face, but facing glass it adds one face of 4
        // vertices.
        cube.setVerts(faces, a, Cube.Direction.xPos, glass);
        Assert.All(faces.verts, v => Assert.Equal(-0.5f, v.x));
        Assert.Equal(4, faces.verts.Count);
        // Only an opaque cube beside glass needs a collider on that side.
        Assert.Equal(new[] { true, false, false }, new[] { cube.checkCollider(glass), cube.checkCollider(cube), glass.checkCollider(cube) });
    }

    // Each triangle's normal, as Unity finds it from the winding.
    static Vector3[] Normals(IList<Vector3> verts, IList<int> tris, int first) =>
        Enumerable.Range(0, tris.Count / 3).Select(t => Vector3.Cross(verts[tris[3 * t + 1] - first] - verts[tris[3 * t] - first], verts[tris[3 * t + 2] - first] - verts[tris[3 * t] - first]).normalized).ToArray();

    [Fact]
    public void LoneCubeDrawsSixOutwardFacesOnItsEightCornersWithOneCollider()
    {
        Cube cube = new Cube();
        PosStruct p = new PosStruct(3, -2, 5);
        VoxelMeshData vMD = cube.getMesh(new VoxelMeshData(), p, new Dictionary<PosStruct, Cube> { [p] = cube });
        List<Vector3> corners = cube.get8Vertices(p);
        // The 8-corner triangles index after the 24 face vertices already in vMD, so their indices
        // run 24 to 31.
        List<int> whole = cube.get8Triangles(vMD);

        Assert.Equal(24, vMD.verts.Count);
        Assert.Equal(new Vector3(3, -2, 5), Assert.Single(vMD.colliders));
        Assert.True(vMD.verts.ToHashSet().SetEquals(corners));
        // corners[6] is p + (0.5, 0.5, -0.5).
        Assert.Equal(new Vector3(3.5f, -1.5f, 4.5f), corners[6]);
        Assert.All(whole, i => Assert.InRange(i, 24, 31));
        foreach (Vector3[] normals in new[] { Normals(vMD.verts, vMD.triangles, 0), Normals(corners, whole, 24) })
            Assert.All(sides, s => Assert.Equal(2, normals.Count(n => n == new Vector3(s.x, s.y, s.z))));
        Assert.Equal(new[] { new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1), new Vector2(0, 0) }, cube.UVs(Cube.Direction.yPos));

        Cube grass = new Grass();
        VoxelMeshData top = grass.getMesh(new VoxelMeshData(), p, new Dictionary<PosStruct, Cube> { [p] = grass });
        // This finds the one face whose 4 vertices all lie at p.y + 0.5 = -1.5, which is the top,
        // and checks that its UVs are those given for yPos.
        int face = Enumerable.Range(0, 6).Single(f => top.verts.Skip(4 * f).Take(4).All(v => v.y == p.y + 0.5f));
        Assert.Equal(grass.UVs(Cube.Direction.yPos), top.uv.Skip(4 * face).Take(4));
    }

    [Fact]
    public void ShipFileHoldingAnUnlistedTypeIsRefused()
    {
        Armada.saveFolder = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(Armada.saveFolder, "Fleet"));
        using (FileStream file = File.Create(Path.Combine(Armada.saveFolder, "Fleet", "Intruder")))
            new BinaryFormatter().Serialize(file, new List<string> { "not a ship" });

        Assert.Throws<SerializationException>(() => Armada.LoadAllShips(new List<Dictionary<PosStruct, Cube>>()));
    }
}
