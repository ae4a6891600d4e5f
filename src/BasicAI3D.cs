using UnityEngine;
using System;

public class BasicAI3D : MonoBehaviour {
    public Transform dummy;
    public CrawlingGrid grid;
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
            if (!unit.followingPath) {
                unit.target = Patrol();
            }
        }
    }

    public Transform Patrol() {
        // The integer overload excludes the maximum, so this is an index from 0 to Count-1.
        // gridDict must not be empty, or node stays null.
        int randNode = UnityEngine.Random.Range(0, grid.gridDict.Values.Count);
        int count = 0;
        Node node = null;

        // The loop walks the whole dictionary to reach the chosen index, so its cost grows with
        // the node count.
        foreach(Node aNode in grid.gridDict.Values) {
            if(count == randNode) {
                node = aNode;
            }

            count++;
        }

        dummy.position = node.worldPosition;

        return dummy;
    }
}
