/*
 * Generates a WIDTH by HEIGHT noise texture through HeightMap and sets it as the main texture of
 * the assigned prefab, or of this object when there is none. The target is scaled to twice the map
 * size, and holding R regenerates the texture.
 */
using UnityEngine;

public class MakeMap : MonoBehaviour
{
    public GameObject prefab;

    public int WIDTH = 16, HEIGHT = 16;
    public int mapWidth = 128, mapHeight = 128;
    public float scale = 1.0f;
    private Texture2D tex;

    // Start is called before the first frame update
    void Start()
    {
        tex = HeightMap.generate2DHeightMap(WIDTH, HEIGHT, 0, 0, scale, 1, 1, 1, 1, 1);
        tex.Apply();

        if (prefab != null)
        {
            prefab.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", tex);
            prefab.transform.localScale = new Vector3(mapWidth * 2, mapHeight * 2, 1);
        }
        else
        {
            transform.localScale = new Vector3(mapWidth*2, mapHeight*2, 1);
            gameObject.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", tex);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey is true on every frame the key is held, so a new texture is made each frame until
        // R is released.
        if (Input.GetKey(KeyCode.R))
        {
            Generate();
        }
    }

    private void Generate()
    {
        // The old texture is destroyed before the new one is made so it is not left behind; the
        // scale is not changed here.
        Destroy(tex);
        tex = HeightMap.generate2DHeightMap(WIDTH, HEIGHT, 0, 0, scale, 1, 1, 1, 1, 1);
        tex.Apply();
        GameObject target = prefab != null ? prefab : gameObject;
        target.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", tex);
    }

    public void ScaleMap(float x, float y, float z, Transform trans)
    {
        trans.localScale = new Vector3(x, y, z);
    }

    public void SpawnEndBarrier()
    {

    }
}
