using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Buoyancy for voxel ships: each cube below the wave surface lifts the ship.
/// </summary>
public static class Floatation
{
    /// <summary>
    /// Mass-weighted mean of the cube positions, in the ship's grid space scaled by the cube's
    /// horizontal (x, z) and vertical (y) edge length. Zero for an empty ship.
    /// </summary>
    public static Vector3 centerOfMass(Dictionary<PosStruct, Cube> ship, int cubeWidth, int cubeHeight)
    {
        Vector3 sum = Vector3.zero;
        float totalMass = 0f;

        foreach (KeyValuePair<PosStruct, Cube> pair in ship)
        {
            float mass = pair.Value.getMass();
            sum += new Vector3(pair.Key.x * cubeWidth, pair.Key.y * cubeHeight, pair.Key.z * cubeWidth) * mass;
            totalMass += mass;
        }

        if (totalMass == 0f)
            return Vector3.zero;

        return sum / totalMass;
    }

    /// <summary>
    /// xyz: the summed upward lift of the cubes below the wave height (the Perlin formula of
    /// TerrainLoader.isUnder); w: how many cubes are submerged. Each submerged cube lifts twice
    /// its weight, so a ship floats half submerged.
    /// </summary>
    public static Vector4 Bouy(Dictionary<PosStruct, Cube> ship, int xSize, int zSize, int ySize, int offset, int counter, Transform transform)
    {
        float lift = 0f;
        int submerged = 0;

        foreach (KeyValuePair<PosStruct, Cube> pair in ship)
        {
            Vector3 p = transform.TransformPoint(new Vector3(pair.Key.x, pair.Key.y, pair.Key.z));
            float waveHeight = Mathf.PerlinNoise(((p.x + counter) / xSize) + offset, ((p.z + counter) / zSize) + offset) * ySize;

            if (p.y < waveHeight)
            {
                lift += 2f * pair.Value.getMass() * -Physics.gravity.y;
                submerged++;
            }
        }

        return new Vector4(0f, lift, 0f, submerged);
    }

    /// <summary>
    /// Applies the xyz of force at position, less the water's drag: each submerged cube (w) holds
    /// back twice the velocity, so the ship settles on the waves instead of bouncing off them.
    /// </summary>
    public static void pointForce(Rigidbody rb, Vector4 force, Vector3 position, Vector3 velocity)
    {
        rb.AddForceAtPosition(new Vector3(force.x, force.y, force.z) - 2f * force.w * velocity, position);
    }
}
