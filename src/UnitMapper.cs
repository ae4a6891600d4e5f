/*
 * Keeps a list of every Health in the scene and spawns enemies near the player on a timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitMapper: MonoBehaviour
{
    public GameObject player;
    public GameObject enemy_1;

    public List<Health> all = new List<Health>();
    
    public float timer;
    public float spawnTime = 10;
    private void Awake() 
    {
        // If several Health objects are tagged Player, the last one in the returned array becomes
        // the player.
        Health[] all = FindObjectsOfType<Health>();

        foreach (Health health in all)
        {
            this.all.Add(health);

            if(health.gameObject.tag == "Player")
            {
                player = health.gameObject;
            }
        }
    }

    public void spawn(Vector3 pos)
    {
        // Integer Random.Range excludes its maximum, so the offsets run from 100 to 999 in x and
        // z, and y matches the player.
        GameObject newEnemy =
            Instantiate(enemy_1, new Vector3(pos.x + Random.Range(100, 1000), pos.y, pos.z + Random.Range(100, 1000)), Quaternion.identity);

        this.all.Add(newEnemy.GetComponent<Health>());
    }

    private void Update() 
    {
        timer += Time.deltaTime;

        if (timer >= spawnTime)
        {
            spawn(player.transform.position);
            // Resetting to 0 drops any overshoot, so spawns come at least spawnTime apart.
            timer = 0;
        }
    }



    public List<PointForce> Floaters()
    {
        List<PointForce> output = new List<PointForce>();
        foreach (Health spaceShip in all)
        {
            if (spaceShip.GetComponentInChildren<PointForce>() != null)
            {
                output.Add(spaceShip.GetComponentInChildren<PointForce>());
            }
        }
        return output;
    }
}
