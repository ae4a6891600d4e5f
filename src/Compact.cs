/*
 * Copies a ship's position-to-cube entries into its own serializable dictionary, the object that
 * Armada saves and loads.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class Compact
{
    public Dictionary<PosStruct, Cube> cubes = new Dictionary<PosStruct, Cube>();

    public Compact(Ship ship)
    {
        foreach (KeyValuePair<PosStruct, Cube> cube in ship.ship)
        {
            cubes.Add(cube.Key, cube.Value);
        }
    }
}


public class BalsaWood : Cube
{
    public BalsaWood() {

    }
}
