/*
 * Saves ship voxel maps to disk and loads them back with binary serialization. SaveShip writes one
 * Compact per file into a folder named after its armada inside the Armada directory, which is
 * relative to the working directory. LoadAllShips walks that directory tree and appends each
 * file's cube map to the caller's list. Loading resolves types through ShipBinder, which throws on
 * any type outside a fixed set.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using System.Collections.Generic;
using UnityEngine;


public class Armada : MonoBehaviour
{
    public static string saveFolder = "Armada";
    

    public static string SaveDirectory(string armadaName)
    {
        string savePath = saveFolder + "/" + armadaName + "/";

        if(!Directory.Exists(savePath))
        {
            Directory.CreateDirectory( savePath );
        }

        return savePath;
    }

    public static string SaveFile(string name)
    {
        return name;
    }

    /// <summary>
    /// FileMode.Create replaces an existing ship file of the same name, and SaveDirectory creates
    /// the folder first.
    /// </summary>
    public static void SaveShip(Compact save, string armada, string name)
    {
        string savePath = SaveDirectory(armada) + name;

        BinaryFormatter formatter = new BinaryFormatter();

        FileStream file = new FileStream(savePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None);

        formatter.Serialize(file, save);
        file.Close();
    }

    /// <summary>
    /// Returns false only when the Armada folder is missing. Every file in any subfolder is
    /// deserialized, so a file that is not a valid ship throws and leaves the ships loaded so far
    /// in the list.
    /// </summary>
    public static bool LoadAllShips( List<Dictionary<PosStruct, Cube>> ships )
    {
        // A missing folder gives null. An empty folder gives an empty array, so the loop does
        // nothing and true is returned.
        string[] files = Directory.Exists(saveFolder) ? Directory.GetFiles(saveFolder, "*", SearchOption.AllDirectories) : null;

        if(files == null)
        {
            return false; //no files to get
        }

        foreach(string file in files)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new ShipBinder();

            using FileStream stream = new FileStream(file, FileMode.Open);

            Compact ship = (Compact)formatter.Deserialize(stream);

            ships.Add(ship.cubes);

            stream.Close();
        }
        return true;
    }
}

public class ShipBinder : SerializationBinder
{
    static readonly HashSet<Type> allowed = new HashSet<Type>
    {
        typeof(Compact), typeof(PosStruct), typeof(Cube), typeof(State), typeof(State[]), typeof(VoxelMeshData),
        typeof(Vector3), typeof(Vector3[]), typeof(Vector2), typeof(Vector2[]), typeof(int), typeof(float), typeof(bool), typeof(string),
        typeof(Dictionary<PosStruct, Cube>), typeof(KeyValuePair<PosStruct, Cube>), typeof(KeyValuePair<PosStruct, Cube>[]),
        typeof(List<Vector3>), typeof(List<Vector2>), typeof(List<int>),
        EqualityComparer<PosStruct>.Default.GetType()
    };

    public override Type BindToType(string assemblyName, string typeName)
    {
        // An assembly-qualified lookup. A name that does not resolve gives null and is rejected in
        // the same way as a type outside the set.
        Type type = Type.GetType(typeName + ", " + assemblyName);

        if (type == null || !allowed.Contains(type))
        {
            throw new SerializationException("Unexpected type in ship file: " + typeName);
        }

        return type;
    }
}
