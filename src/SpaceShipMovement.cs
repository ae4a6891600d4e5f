using UnityEngine;

/// <summary>
/// Steering for rigidbody ships: speed along the ship's forward and turning toward a point.
/// </summary>
public static class SpaceShipMovement
{
    public static void ApplySpeed(Rigidbody rb, float speed)
    {
        rb.velocity = rb.transform.forward * speed;
    }

    /// <summary>
    /// Turns the body toward point at turnSpeed degrees per second.
    /// </summary>
    public static void ApplyRotation(Vector3 point, Rigidbody rb, float turnSpeed)
    {
        Vector3 direction = point - rb.transform.position;
        // No direction to look along when already at the point.
        if (direction.sqrMagnitude == 0)
            return;

        Quaternion look = Quaternion.LookRotation(direction);
        rb.transform.rotation = Quaternion.RotateTowards(rb.transform.rotation, look, turnSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Full speed beyond slowDist, slowing linearly to 0 at stopDist, and 0 inside it. The speed is
    /// applied and returned.
    /// </summary>
    public static float SpeedToTarget(Rigidbody rb, Vector3 pos, Vector3 target, float moveSpeed, float slowDist, float stopDist)
    {
        float dist = (target - pos).magnitude;
        float speed;
        if (dist <= stopDist)
        {
            speed = 0;
        }
        else if (dist >= slowDist)
        {
            speed = moveSpeed;
        }
        else
        {
            speed = moveSpeed * (dist - stopDist) / (slowDist - stopDist);
        }

        ApplySpeed(rb, speed);
        return speed;
    }
}
