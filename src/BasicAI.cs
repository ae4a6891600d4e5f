using UnityEngine;
using System;

public class BasicAI : MonoBehaviour {
    public Transform dummy;
    public Grid grid;
    public Vector3 gridCenter;
    public StatStruct stats;

    public float health;
    public float stamina;
    public float hunger;
    public UnitPF unit;
    // Start is called before the first frame update
    void Start() {
        if (unit == null) {
            unit = GetComponent<UnitPF>();
        }

        health = 15f;
        hunger = 100f;
        stamina = 10f;

        stats = new StatStruct(15f, 10f, 15f, 100f, 100f, "Plant", null);

    }

    // Update is called once per frame
    void Update() {
        Hunt();
    }

    public void Hunt() {

        if (stats.hunger < 150) {
            // A new target is only chosen while no path is being followed, so a running path is
            // never replaced.
            if (!unit.followingPath) {
                unit.target = Patrol();
            }
        }
    }

    public Transform Patrol() {
        // The x range is the grid's x extent around its position. For example, position x 10 and
        // size 20 give 0 to 20.
        float x = UnityEngine.Random.Range(grid.transform.position.x - grid.gridWorldSize.x / 2, grid.gridWorldSize.x / 2 + grid.transform.position.x);
        // The grid's y extent lies along world z, around its position's z; the height is fixed at 0.
        float y = UnityEngine.Random.Range(grid.transform.position.z - grid.gridWorldSize.y / 2, grid.gridWorldSize.y / 2 + grid.transform.position.z);
        dummy.position = new Vector3(x, 0, y);
        return dummy;
    }
}
