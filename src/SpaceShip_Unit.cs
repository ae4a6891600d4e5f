/*
 * Gives a unit automatic combat and navigation. Start collects the child guns and lowers
 * timeBetweenAttacks to the fastest reload. Update fires and looks for a target whenever the unit
 * has health and its cooldown has run out. Move steers toward movingToo and, on arrival, picks the
 * next queued order, then the current target, then a random point.
 */
using UnityEngine;

public class SpaceShip_Unit : Unit
{
    public Unit target;
    public Gun[] guns_intro;

    #region Base
    // Start is called before the first frame update
    override protected void Start() 
    {
        base.Start();

        timeBetweenAttacks = InitGuns();
    }

    // Update is called once per frame
    virtual protected void Update()
    {
        if (health > 0)
        {
            if (cooldown <= 0)
            {
                UseGuns();
                GetTarget();
            }
        }
    }
    #endregion
    #region Move
    /// <summary>
    /// Example: a target radius of 5 and an own radius of 3 give 8. MoveTo then passes 64 and 32 to
    /// SpeedToTarget and counts as arrived within 8 plus sight.
    /// </summary>
    public float TargetDist()
    {
        if (target != null)
        {
            return target.Radius() + Radius();
        }
        else
        {
            return Radius() / 2;
        }
    }
    public override bool MoveTo()
    {
        Vector3 pos = transform.position;

        timeToLastPoint += Time.deltaTime;
                    
        Rigidbody self = gameObject.GetComponent<Rigidbody>();
        
        SpaceShipMovement.ApplyRotation(movingToo, self, turnSpeed);
        SpaceShipMovement.SpeedToTarget(self, pos, movingToo, moveSpeed, TargetDist() * 8, TargetDist() * 4);
                    
        if ((movingToo - pos).magnitude <= TargetDist() + sight)
            return true; 
        else
            return false;
    }
    public override void Move()
    {
        if (MoveTo()) {

            if (orders.Count > 0) 
            {
                movingToo = orders.Dequeue();
            } 
            else if (target != null) 
            {
                movingToo = target.transform.position;
            }
            else
            {
                RandomMovement();
            }
        }
    }
    #endregion
    #region Attack
    public override void Attack(Unit unit)
    {
        if (CheckID(unit))
        {
            cooldown = timeBetweenAttacks;
        
            SendDamage(unit);
        }
    }
    #endregion

    #region Targeting
    /// <summary>
    /// An existing target is kept. The cooldown is reset only when a search runs, whether or not it
    /// finds an enemy.
    /// </summary>
    public void GetTarget()
    {
        if(target != null)
        {
            return;
        }

        Unit unit = units.GetEnemyUnitInRange(this);
        if (unit != null)
            target = unit;
        else
            Debug.Log("No target found");

        cooldown = timeBetweenAttacks; //reset
    }

    public void UseGuns()
    {
        foreach(Gun gun in guns_intro)
        {
            // Without a target, each gun aims at the point its own range ahead along the ship's
            // forward axis.
            if(target != null)
            {
                gun.Shoot(target.transform.position);
            }
            else
                gun.Shoot(transform.forward * gun.range + transform.position);
        }
    }

    /// <summary>
    /// Starts from the current timeBetweenAttacks, so the result never exceeds it. With no child
    /// guns, that value is returned unchanged.
    /// </summary>
    public float InitGuns()
    {
        float shortestReload = timeBetweenAttacks;
        guns_intro = gameObject.GetComponentsInChildren<Gun>();
        foreach (Gun gun in guns_intro)
        {
            shortestReload = (gun.reload < shortestReload) ? gun.reload : shortestReload;
        }
        return shortestReload;
    }

    #endregion

    
}
