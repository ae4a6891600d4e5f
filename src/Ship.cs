/*
 * Holds a ship as a dictionary of cubes keyed by grid position and builds its meshes from them.
 * While floating, it applies a force from Floatation to its Rigidbody each physics step, with the
 * x and z components zeroed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ship : MonoBehaviour
{
    public TerrainLoader tL;

    public Vector3 centerOfMass;
    public Vector3 originalPosition;

    public float mass;

    public Vector3 vel;

    public Dictionary<PosStruct, Cube> ship = new Dictionary<PosStruct, Cube>();
    public List<VoxelMeshData> meshes = new List<VoxelMeshData>();

    public Rigidbody rb;

    public float timer;

    public int counter = 0;
    
    public bool floating = false;

    public void Start()
    {
        mass = getMass();
        rb = gameObject.GetComponent<Rigidbody>();
        rb.mass = mass;
        tL = GetComponent<TerrainLoader>();

        originalPosition = transform.position;
        vel = Vector3.zero;

    }
    public void FixedUpdate()
    {
        // Reapplied every step from the field that Build sets.
        rb.centerOfMass = centerOfMass;

        if (floating)
        {
            // Time.deltaTime inside FixedUpdate is the fixed step, so counter rises about once per
            // 0.1 seconds of simulation.
            timer += Time.deltaTime;
            if (timer >= .1)
            {
                counter++;
                timer = 0;
            }
            applyForce();
        }

    }

    public void Build()
    {
        centerOfMass = Floatation.centerOfMass(ship, 1, 1);
    }

    /// <summary>
    /// meshes is not cleared, so each call appends its new chunks after the earlier ones.
    /// </summary>
    public List<VoxelMeshData> buildMesh()
    {
        VoxelMeshData vMD = new VoxelMeshData();
        meshes.Add(vMD);

        foreach (KeyValuePair<PosStruct, Cube> pair in ship)
        {
            // The size check runs before each cube is added, so a chunk can pass 65000 by at most
            // one cube's 24 vertices and stays under the 65535 limit of 16-bit mesh indices.
            if (vMD.verts.Count > 65000)
            {
                vMD = new VoxelMeshData();
                meshes.Add(vMD);
            }

            vMD = pair.Value.getMesh(vMD, new PosStruct(pair.Key.x, pair.Key.y, pair.Key.z), ship);
        }

        Build();

        return meshes;
    }


    public float getMass()
    {
        float mass = 0f;
        
        foreach(Cube c in ship.Values)
        {
            mass += c.getMass();
        }

        return mass;
    }

    public void applyForce()
    {
        Vector4 pointForce = Floatation.Bouy(ship, tL.xSize, tL.zSize, tL.ySize, tL.offset, tL.counter, transform);
        pointForce.x = 0;
        pointForce.z = 0;
        Debug.Log("Position and Force:" + pointForce.x +
                                    "," + pointForce.y +
                                    "," + pointForce.z +
                                    "," + pointForce.w);
        Floatation.pointForce(rb, pointForce, transform.TransformPoint(rb.centerOfMass), rb.velocity);
    }

}
