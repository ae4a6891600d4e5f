using UnityEngine;

/// <summary>
/// Walks straight toward target at speed. followingPath stays true until it arrives. The target's
/// position is read every frame, since BasicAI moves one dummy transform around.
/// </summary>
public class UnitPF : MonoBehaviour {
    public Transform target;
    public bool followingPath;
    public float speed = 5f;

    const float arriveDistance = 0.05f;

    void Update() {
        if (target == null) {
            followingPath = false;
            return;
        }

        Vector3 goal = target.position;
        if (Vector3.Distance(transform.position, goal) > arriveDistance) {
            transform.position = Vector3.MoveTowards(transform.position, goal, speed * Time.deltaTime);
        }
        followingPath = Vector3.Distance(transform.position, goal) > arriveDistance;
    }
}
