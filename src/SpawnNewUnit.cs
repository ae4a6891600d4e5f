using UnityEngine;



public class SpawnNewUnit : MonoBehaviour
{
    public GameObject[] cellPrefabs;
    public GameObject[] nutrientPrefabs;
    public GameObject[] obstaclePrefabs;

    /// <summary>
    /// Builds a cell from bare components with 2D physics, with no prefab and no mesh assigned.
    /// </summary>
    public GameObject SpawnCell()
    {
        GameObject g = new GameObject();
        Cell cell = g.AddComponent<Cell>();
        MeshFilter filt = g.AddComponent<MeshFilter>();
        MeshRenderer rend = g.AddComponent<MeshRenderer>();
        CircleCollider2D col = g.AddComponent<CircleCollider2D>();
        Rigidbody2D rb2D = g.AddComponent<Rigidbody2D>();
        AudioSource audio = g.AddComponent<AudioSource>();
        TestingAnimations anim = g.AddComponent<TestingAnimations>();
        return g;
    }


    /// <summary>
    /// Only instantiates the prefab; the caller sets up the Unit. LevelManager always passes 0.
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
