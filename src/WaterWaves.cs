/*
 * Overwrites a grid of vertices in place with Perlin heights. x steps by xDeviation and z by
 * zDeviation, so xSize 10 and zSize 10 at step 1 need 121 vertices.
 */
using UnityEngine;

public static class WaterWaves {


    public static Vector3[] animateWavesPerlin(Vector3[] vertices, PosStruct pos, int xSize, int zSize, int ySize, int xDeviation, int zDeviation, int offset, int counter)
    {
        for (int x = 0, i = 0; x <= xSize; x += xDeviation)
        {
            for (int z = 0; z <= zSize; z += zDeviation, i++)
            {
                     vertices[i] = new Vector3(x, Mathf.PerlinNoise((((float)pos.x) + (x+counter)) / xSize + offset, (((float)pos.z) + (z+counter)) / zSize + offset) * ySize, z);
            }
        }
        return vertices;
    }


}
