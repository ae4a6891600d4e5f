using UnityEngine;

/// <summary>
/// A ship's gun: fires a ray toward a point at most once per reload seconds, and a Unit hit is
/// passed to the Attack of the ship that carries the gun.
/// </summary>
public class Gun : MonoBehaviour
{
    public float range = 100f;
    public float reload = 1f;

    private float lastShot = float.NegativeInfinity;

    public void Shoot(Vector3 point)
    {
        if (Time.time < lastShot + reload)
            return;
        lastShot = Time.time;

        RaycastHit hit;
        if (Physics.Raycast(transform.position, point - transform.position, out hit, range))
        {
            Unit unit = hit.collider.gameObject.GetComponent<Unit>();
            if (unit != null)
            {
                Unit ship = GetComponentInParent<Unit>();
                if (ship != null)
                {
                    ship.Attack(unit);
                }
            }
        }
    }
}
