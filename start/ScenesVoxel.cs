using UnityEngine;

public static partial class Scenes
{
    /// <summary>The voxel ship: an ApplyMesh object with a Rigidbody, which builds its test ship on Start.</summary>
    public static ApplyMesh Voxel()
    {
        GameObject shipObject = Inactive("Voxel Ship");
        shipObject.AddComponent<Rigidbody>();
        ApplyMesh applyMesh = shipObject.AddComponent<ApplyMesh>();
        shipObject.SetActive(true);
        return applyMesh;
    }
}
