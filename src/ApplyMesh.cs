/*
 * Builds a voxel ship at startup and turns it into child objects that can be drawn and collided
 * with. Start writes a generated PNG texture into the data folder and fills a Ship component's
 * voxel map with a curved shape around this object's position. It then passes the meshes from
 * buildMesh to applyMesh. applyMesh makes one child per mesh with its own filter, renderer and
 * material, reading the PNG back from disk, so the file must exist before it runs. combineCol then
 * merges each mesh's collider points into box colliders by greedy growth.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]

public class ApplyMesh : MonoBehaviour
{
    public MeshFilter mf;
    public MeshRenderer mr;
    public VoxelMeshData vMD;

    public List<GameObject> parts = new List<GameObject>();

    string balsaWood = "UV_Map.png";

    // Start is called before the first frame update
    void Start()
    {
        mf = GetComponent<MeshFilter>();
        mr = GetComponent<MeshRenderer>();
        Cube cube = new Cube();

        Ship ship = gameObject.AddComponent<Ship>();

        // The texture is written on every Start, overwriting any earlier file of that name.
        // applyMesh reads it back by the same path once for each child.
        System.IO.File.WriteAllBytes(Application.dataPath + "/" + balsaWood, DefaultTextures.savePNGTexture2D(128, 128, 245 / 255.0f, 210 / 255.0f, 203 / 255.0f, 255 / 255.0f, 0.01f, 0.2f));
        Debug.Log(Application.dataPath + "/" + balsaWood);

        int radius = 10;

        for (int x = -radius; x <= radius; x++)
        {
            // The y bound uses integer division: with radius 10, x = 0 allows y up to 10, x = 5
            // gives 75 / 10 = 7, and x = ±10 gives 0. The z bound y*y grows with distance from y =
            // 0, so y = 3 runs z from -10 to 9 and y = -10 runs it up to 100.
            for (int y = -radius; y <= (radius*radius - x*x)/radius; y++)
            {
                for (int z = -radius; z <= y*y; z++)
                {
                    // Each (x, y, z) triple is visited once, so the keys are distinct. The
                    // position is truncated to whole units before the offset is added.
                    ship.ship.Add(
                            new PosStruct( (int)transform.position.x + x , (int)transform.position.y + y, (int)transform.position.z + z ),
                            new Cube()
                        );
                }
            }
        }
        applyMesh(ship.buildMesh());

    }
    void applyMesh(List<VoxelMeshData> meshes)
    {
        foreach (VoxelMeshData mesh in meshes)
        {   
            GameObject child = new GameObject();
            child.transform.parent = this.transform;

            parts.Add(child);

            MeshFilter filter = child.AddComponent<MeshFilter>();
            MeshRenderer renderer = child.AddComponent<MeshRenderer>();

            Mesh m = new Mesh();
            m.Clear();

            m.vertices = mesh.verts.ToArray();
            m.triangles = mesh.triangles.ToArray();
            m.uv = mesh.uv.ToArray();

            m.RecalculateNormals();
            m.RecalculateBounds();

            filter.mesh = m;


            Material material = new Material(Shader.Find("Standard"));
            material.color = new Color(1, 1, 1);

            // LoadImage replaces the 1x1 contents and resizes the texture to the PNG's dimensions.
            Texture2D tex = new Texture2D(1, 1);
            tex.LoadImage( System.IO.File.ReadAllBytes(Application.dataPath + "/" + balsaWood ) );

            material.mainTexture = tex;
            renderer.material = material;

            // Each child gets colliders for its own mesh only.
            combineCol( new List<VoxelMeshData> { mesh }, child ); 
            Resources.UnloadUnusedAssets();
        }
    }
    /// <summary>
    /// Greedily merges unit collider points into boxes. For each point not yet in skip, it extends
    /// a run along +x, then adds +y rows while a whole row of that width exists, then adds +z
    /// layers while a full x-by-y slab exists, and marks the covered points in skip. Each point is
    /// treated as the centre of a unit cube, which is why the centre is offset by 0.5.
    /// </summary>
    void combineCol(List<VoxelMeshData> meshes, GameObject part)
    {
        List<Vector3> vert = new List<Vector3>();
        foreach (VoxelMeshData voxel in meshes)
        {
            vert.AddRange(voxel.colliders);
        }

        List<Vector3> skip = new List<Vector3>();
        foreach (Vector3 v in vert)
        {
            if (!skip.Contains(v))
            {
                skip.Add(v);
                int x = 1;
                int y = 1;
                int z = 1;

                //grow X
                while (vert.Contains(new Vector3(v.x + x, v.y, v.z)))
                {
                    skip.Add(new Vector3(v.x + x, v.y, v.z));
                    x += 1;
                }

                //grow Y
                for (int row = 1; vert.Contains(new Vector3(v.x, v.y + row, v.z)); row += 1)
                {
                    // A row counts only if all x cells starting at v.x are present. The first row
                    // with a missing cell ends y growth.
                    bool add = true;
                    List<Vector3> temps = new List<Vector3>();

                    for (int i = 0; i < x && add != false; i++)
                    {
                        temps.Add(new Vector3(v.x + i, v.y + row, v.z));
                        add = vert.Contains(new Vector3(v.x + i, v.y + row, v.z));
                    }

                    if (add)
                    {
                        skip.AddRange(temps);
                        y += 1;
                    }
                    else break;

                }

                //grow Z
                for (int layer = 1; vert.Contains(new Vector3(v.x, v.y, v.z + layer)); layer += 1)
                {
                    bool add = true;
                    List<Vector3> temps = new List<Vector3>();
                    for (int i = 0; i < x && add != false; i++)
                    {
                        List<Vector3> tempi = new List<Vector3>();
                        for (int t = 0; t < y && add != false; t++)
                        {
                            add = vert.Contains(new Vector3(v.x + i, v.y + t, v.z + layer));
                            tempi.Add(new Vector3(v.x + i, v.y + t, v.z + layer));
                        }
                        temps.AddRange(tempi);
                    }
                    if (add)
                    {
                        skip.AddRange(temps);
                        z += 1;
                    }
                    else break;
                }

                //create col 
                BoxCollider col = part.AddComponent<BoxCollider>();
                // Example: a 3x1x1 run from v = (0, 0, 0) gives centre (1, 0, 0) and size (3, 1,
                // 1), spanning -0.5 to 2.5 along x.
                col.center = new Vector3(v.x + x / 2f - 0.5f, v.y + y / 2f - 0.5f, v.z + z / 2f - 0.5f);
                col.size = new Vector3(x, y, z);
            }
        }

    }

}
