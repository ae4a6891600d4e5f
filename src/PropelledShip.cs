/*
 * Drives a rigidbody ship: it rights pitch and roll, takes WASD thrust, and toggles an upright
 * lock. Update latches the Z key, and FixedUpdate consumes it. Stabilizing torques run whenever
 * isValid is set. Player input applies only while the TerrainLoader's wave test says the ship is
 * not more than 2 units above the surface. When lockXZ is set, pitch and roll are zeroed at the
 * end of every physics step.
 */
using UnityEngine;

public class PropelledShip : MonoBehaviour {
    private Rigidbody rb;
    private bool isPlayer = false;
    public bool lockXZ = true;
    public TerrainLoader tL;
    public bool isValid = true;
    private float power = 2f;
    private float torque = 2f;
    private float maxRotX = 145f;
    private float maxRotY = 360f;
    private float maxRotZ = 145f;
    // Z is read once a frame in Update and handled in the next physics step.
    private bool lockPressed = false;

    private void Start() {
        // Uses the rigidbody on this object if present, otherwise one on a parent.
        if (gameObject.GetComponent<Rigidbody>() == null)
            rb = gameObject.GetComponentInParent<Rigidbody>();
        else
            rb = gameObject.GetComponent<Rigidbody>();

        if (gameObject.GetComponent<TerrainLoader>() == null)
            tL = GameObject.FindGameObjectWithTag("Player").GetComponent<TerrainLoader>();
        else
            tL = gameObject.GetComponent<TerrainLoader>();

        // Caps the spin rate at 1 rad/s, which also limits how fast the stabilizing torques can
        // turn the ship.
        rb.maxAngularVelocity = 1f;

        if (gameObject.tag == "Player") {
            isPlayer = true;
        }
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Z))
            lockPressed = true;
    }

    private void FixedUpdate() {
        //SEA LEVEL/ROTATION -------------------------------------------------------------
        //STABILIZES PLAYER VERTICALLY
        if (isValid) {
            // Tilts within ±15° are left alone. Angles from 15 to 345 get a restoring torque.
            if (transform.eulerAngles.x > 15f)
                if (transform.eulerAngles.x < 345f)
                    stabilizeX(transform.eulerAngles.x);
            if (transform.eulerAngles.z > 15f)
                if (transform.eulerAngles.z < 345f)
                    stabilizeZ(transform.eulerAngles.z);
        }
        //PLAYER MOVEMENT ---------------------------------------------------------------
        if (isPlayer) {
            // isUnder is true when the wave height is below y - 2, so controls work only near or
            // in the water.
            if (!tL.isUnder(transform.position)) {
                //FORWARD
                if (Input.GetKey(KeyCode.W)) {
                    // The impulse is power², i.e. 4 per physics step while W is held.
                    rb.AddRelativeForce(new Vector3(0, 0, 1) * power * power, ForceMode.Impulse);
                }
                //TURN RIGHT
                if (Input.GetKey(KeyCode.D)) {
                    rb.AddRelativeTorque(new Vector3(0, 1, 0) * torque, ForceMode.Impulse);
                }
                //TURN LEFT
                if (Input.GetKey(KeyCode.A)) {
                    rb.AddRelativeTorque(new Vector3(0, -1, 0) * torque, ForceMode.Impulse);
                }
                //MOVE BACK
                if (Input.GetKey(KeyCode.S)) {
                    rb.AddRelativeForce(new Vector3(0, 0, -1) * power*power, ForceMode.Impulse);
                }
                if (lockPressed) {
                    if (lockXZ == true) {
                        // Z toggles the lock: a locked ship is freed entirely; a free one is
                        // re-locked below.
                        disableConstraints();
                    } else {
                        lockXZ = true;
                        rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.None;
                        // Re-locking snaps to pure yaw and kills the spin, so the ship does not
                        // keep tumbling under frozen axes.
                        antiTipping();
                    }
                }
                
            }
            // The latch clears every step for the player, even out of water, so a Z press while
            // airborne is dropped.
            lockPressed = false;
        }
        //lock for vertical rotation ----------------------------------------------------
        if (lockXZ) {
            // This also applies to non-player ships, and it overrides any pitch or roll from the
            // torques above.
            transform.eulerAngles = new Vector3(0f, transform.rotation.eulerAngles.y, 0f);
        }
    }
    public void disableConstraints() {
        lockXZ = false;
        rb.constraints = RigidbodyConstraints.None;
    }
    private void antiTipping() {
        transform.rotation = (Quaternion.AngleAxis(transform.rotation.eulerAngles.y, new Vector3(0, 1, 0)));
        rb.angularVelocity = Vector3.zero;
    }
    private void stabilizeX(float angle) {
        if (angle < 180) {
            // The torque grows with the square of the tilt. For example, at 30° with mass 1, it is
            // 900 / 145 ≈ 6.2.
            rb.AddRelativeTorque(new Vector3(-rb.mass * (angle * angle / maxRotX), 0f, 0f), ForceMode.Impulse);
        } else {
            // Angles past 180 are measured the other way: 330° becomes 30° with the opposite
            // torque sign.
            angle = 360 - angle;
            rb.AddRelativeTorque(new Vector3(rb.mass * (angle * angle / maxRotX), 0f, 0f), ForceMode.Impulse);
        }
    }
    private void stabilizeZ(float angle) {
        if (angle < 180) {
            rb.AddRelativeTorque(new Vector3(0f, 0f, -rb.mass * (angle * angle / maxRotZ)), ForceMode.Impulse);
        } else {
            angle = 360 - angle;
            rb.AddRelativeTorque(new Vector3(0f, 0f, rb.mass * (angle * angle / maxRotZ)), ForceMode.Impulse);
        }
    }
}
