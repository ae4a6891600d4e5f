/*
 * Drives a ship unit from player input instead of automatic targeting. Update reads the keys and
 * mouse into the move, thrust and direction fields. FixedUpdate applies those fields to the body,
 * so input and physics meet only through them.
 */
using UnityEngine;

public class PlayerUnit : SpaceShip_Unit
{
    public Rigidbody self;
    public Vector3 direction;
    
    public float mouseSensitivity = 10f;
    public bool rotate = true;

    public bool move = false;

    public float thrust = 1f;

    protected override void Start() 
    {
        base.Start();
    }

    // Update is called once per frame
    protected override void Update()
    {
        PlayerMovement();
        direction = PlayerRotation(self , turnSpeed);
        PlayerShoot();
    }

    protected override void FixedUpdate()
    {
        if(cooldown > 0)
        {
            cooldown -= Time.deltaTime;
        }

        if(rotate)
        {
            // The applied rate is direction times turnSpeed again: with turnSpeed 2 and W held,
            // that is -2 per second about x.
            transform.Rotate(direction * turnSpeed * Time.deltaTime);
        }
        if(move)
        {
            SpaceShipMovement.ApplySpeed(self, moveSpeed * thrust);
        }
        else
        {
            SpaceShipMovement.ApplySpeed(self, 0);
        }
    }

    /// <summary>
    /// Each key adds a unit axis (W/S about x, A/D about y, Q/E about z), and the sum is scaled by
    /// half of turnSpeed. Holding the right mouse button adds x and y turn in proportion to the
    /// cursor's offset from the screen centre. Example: with turnSpeed 2 and W held, the keys give
    /// (-1, 0, 0), and a cursor at the top edge adds another -2 about x.
    /// </summary>
    public Vector3 PlayerRotation(Rigidbody player, float speed)
    {
        Vector3 forward = player.transform.forward;

        Vector3 direction = Vector3.zero;

        direction += (Input.GetKey(KeyCode.W)) ? new Vector3(-1, 0, 0) : new Vector3(0, 0, 0);
        direction += (Input.GetKey(KeyCode.A)) ? new Vector3(0, -1, 0) : new Vector3(0, 0, 0);
        direction += (Input.GetKey(KeyCode.S)) ? new Vector3(1, 0, 0) : new Vector3(0, 0, 0);
        direction += (Input.GetKey(KeyCode.D)) ? new Vector3(0, 1, 0) : new Vector3(0, 0, 0);
        direction += (Input.GetKey(KeyCode.Q)) ? new Vector3(0, 0, 1) : new Vector3(0, 0, 0);
        direction += (Input.GetKey(KeyCode.E)) ? new Vector3(0, 0, -1) : new Vector3(0, 0, 0);

        direction = direction * turnSpeed / 2;

        if (Input.GetMouseButton(1))
        {
            Vector2 mousePos = Input.mousePosition;
            float halfWidth = Screen.width / 2;
            float halfHeight = Screen.height / 2;

            direction += new Vector3(-(mousePos.y - halfHeight) / halfHeight * turnSpeed , (mousePos.x - halfWidth)/halfWidth * turnSpeed, 0);
        }

        return direction;
    }

    public void PlayerMovement()
    {
        if(Input.GetKey(KeyCode.Space))
        {
            move = true;
        }
        else
        {
            move = false;    
        }
        if(Input.GetKey(KeyCode.Tab))
        {
            thrust = 3;
        }
        else
        {
            thrust = 1;
        }
    }

    public void PlayerShoot()
    {
        // Fires on each frame that the left button is held.
        if(Input.GetMouseButton(0))
        {
            UseGuns();
        }
    }
    /// <summary>
    /// The empty override means no base OnDestroy code runs for the player.
    /// </summary>
    public override void OnDestroy()
    {
    }
}
