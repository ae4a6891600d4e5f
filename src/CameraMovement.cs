/*
 * Moves the camera from keyboard and scroll input, clamping it to a box over the map and easing
 * toward the target. Update reads input each frame and calls Move, which advances a stored target
 * position and clamps it with CheckBounds. The transform then lerps toward that target, so the
 * camera trails slightly behind. SetCurrPosition can move the target from outside.
 */
using UnityEngine;

// movement 
public class CameraMovement : MonoBehaviour {

    public float speed = 5.0f;

    Vector3 movement;

    Transform loc;
    /// <summary>
    /// The target position. It can run ahead of the transform, which only lerps toward it.
    /// </summary>
    Vector3 currPosition;
    Vector3 nextPosition;

    public int mapWidth = 128;
    public int mapHeight = 128;

    /// <summary>
    /// The lowest allowed z is -camHeight. CheckBounds keeps z between -200 and -1.
    /// </summary>
    private float camHeight = 200f;

    private void Awake()
    {
        loc = transform;

        currPosition = loc.position;
        


    }

    // movement keys
    private void Update()
    {
        // keyboard controls
        if (Input.GetKeyDown(KeyCode.PageUp))
        {
            // GetKeyDown fires once per press, so each press zooms by one step rather than
            // continuously.
            Move(0.0f, 0.0f, 1.0f);
        }

        if (Input.GetKeyDown(KeyCode.PageDown))
        {
            Move(0.0f, 0.0f, -1.0f);
        }

        // user input
       float h = -Input.GetAxisRaw("Horizontal");
       float z = Input.GetAxisRaw("Mouse ScrollWheel");
       float v = -Input.GetAxisRaw("Vertical");

       // Move is called every frame, even with zero input, so the lerp keeps closing the gap to
       // the target.
       Move(h, v, z);

    }

    // move position
    private void Move(float x, float y, float z)
    {
        movement.Set(x, y, z);

        // The planar step grows with zoom distance. For example, with z = -10, speed 5 and dt
        // 0.02, a unit axis gives 5 × 0.02 × -5 = -0.5. The z input is included before
        // normalizing, so scrolling while panning shortens the pan.
        movement = movement.normalized * speed * Time.unscaledDeltaTime * currPosition.z/2;
        // This overwrites z. For example, with z = -10, speed 5 and dt 0.02, a scroll of 1 gives 1
        // × 25 × 0.02 × 10 × 2 = +10, which moves toward -1.
        movement.z = z * speed * speed * Time.unscaledDeltaTime * -currPosition.z * 2;

        nextPosition = currPosition + movement;
        nextPosition = CheckBounds(nextPosition);

        currPosition = nextPosition;

        // The transform covers only the fraction dt × speed of the remaining distance (0.1 at 50
        // fps).
        loc.position = Vector3.Lerp(transform.position, nextPosition, Time.unscaledDeltaTime * speed);
    }

    public void SetCurrPosition(Vector3 pos)
    {
        currPosition = pos;
    }

    public Vector3 CheckBounds(Vector3 pos)
    {
        
        if(pos.z > -1)
        {
            pos.z = -1;
        }

        if (pos.z < -camHeight)
        {
            pos.z = -camHeight;
        }

        if (pos.x < -mapWidth / 2 || pos.x > mapWidth / 2)
        {
            // Integer division, so a width of 129 clamps at ±64.
            pos.x = pos.x > 0 ? mapWidth / 2 : -mapWidth / 2;
        }

        if (pos.y < -mapHeight / 2 || pos.y > mapHeight / 2)
        {
            pos.y = pos.y > 0 ? mapHeight / 2 : -mapHeight / 2;
        }

        return pos;
    }

}
