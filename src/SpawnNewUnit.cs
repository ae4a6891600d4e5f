/*
 * Creates cell and nutrient objects, either by instantiating a prefab from an inspector array by
 * index or, in SpawnCell, by assembling a bare object from components.
 */
using UnityEngine;



public class SpawnNewUnit : MonoBehaviour
{
    public GameObject[] cellPrefabs;
    public GameObject[] nutrientPrefabs;
    public GameObject[] obstaclePrefabs;

    public GameObject SpawnCell()
    {
        GameObject g = new GameObject();
        g.AddComponent<Cell>();
        g.AddComponent<MeshFilter>();
        g.AddComponent<MeshRenderer>();
        g.AddComponent<CircleCollider2D>();
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<AudioSource>();
        g.AddComponent<TestingAnimations>();
        return g;
    }


    /// <summary>
    /// cell indexes cellPrefabs directly, so it must be below CellNeutralPrefabs().
    /// </summary>
    public GameObject SpawnCellPrefab(int cell)
    {
        GameObject g = Instantiate(cellPrefabs[cell]);
        return g;
    }



    public GameObject SpawnItemPrefab(int item)
    {
        GameObject g = Instantiate(nutrientPrefabs[item]);
        return g;
    }

    public int CellNeutralPrefabs()
    {
        return cellPrefabs.Length;
    }

}
