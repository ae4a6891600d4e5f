using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every unit: it belongs to the faction id, walks to movingToo, then takes the next
/// queued order or wanders within sight, and damages units of other factions.
/// </summary>
public class Unit : MonoBehaviour
{
    public int id;
    public Units units;
    public bool idleMovement;
    public bool isSelected;

    public float radius = 1f;
    public float moveSpeed = 1f;
    public float turnSpeed = 1f;
    public float sight = 10f;
    public float health = 10f;
    public float damage = 1f;

    public float cooldown;
    public float timeBetweenAttacks = 1f;
    public float timeToLastPoint;

    public Vector3 movingToo;
    public Queue<Vector3> orders = new Queue<Vector3>();

    // Start is called before the first frame update
    protected virtual void Start()
    {
        movingToo = transform.position;
    }

    protected virtual void FixedUpdate()
    {
        if (cooldown > 0)
        {
            cooldown -= Time.deltaTime;
        }
        Move();
    }

    public virtual void OnDestroy()
    {
        if (units != null)
        {
            units.RemoveUnit(this);
        }
    }

    public float Radius()
    {
        return radius;
    }

    #region Move
    /// <summary>
    /// Steps toward movingToo at moveSpeed per second; true once within Radius() of it.
    /// </summary>
    public virtual bool MoveTo()
    {
        transform.position = Vector3.MoveTowards(transform.position, movingToo, moveSpeed * Time.deltaTime);
        return (movingToo - transform.position).magnitude <= Radius();
    }

    /// <summary>
    /// A queued order waits behind the others; otherwise the orders are dropped and pos is next.
    /// </summary>
    public void MoveTo(Vector3 pos, bool queue)
    {
        if (queue)
        {
            orders.Enqueue(pos);
        }
        else
        {
            orders.Clear();
            movingToo = pos;
        }
    }

    public virtual void Move()
    {
        if (MoveTo())
        {
            if (orders.Count > 0)
            {
                movingToo = orders.Dequeue();
            }
            else
            {
                RandomMovement();
            }
        }
    }

    /// <summary>
    /// While idleMovement is set, picks a random point within sight in the x-y plane; else stays.
    /// </summary>
    public void RandomMovement()
    {
        if (idleMovement)
        {
            Vector2 offset = Random.insideUnitCircle * sight;
            movingToo = transform.position + new Vector3(offset.x, offset.y, 0);
        }
        else
        {
            movingToo = transform.position;
        }
    }
    #endregion

    #region Attack
    public virtual void Attack(Unit unit)
    {
        if (CheckID(unit))
        {
            SendDamage(unit);
        }
    }

    // True when the unit belongs to another faction.
    public bool CheckID(Unit unit)
    {
        return unit.id != id;
    }

    public void SendDamage(Unit unit)
    {
        unit.health -= damage;
        if (unit.health <= 0)
        {
            Destroy(unit.gameObject);
        }
    }
    #endregion
}
