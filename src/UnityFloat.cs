/*
 * Simulates a box floating on a water plane at y = 0 with forces applied by hand. Each physics
 * step it finds which of the BoxCollider's eight corners lie below the plane and averages them. It
 * applies its own gravity force and, once the object's centre is under water, pushes up at that
 * average point and adds linear drag. Side and Forward are only drawn and logged.
 */
using UnityEngine;

public class UnityFloat : MonoBehaviour
{
    public Rigidbody rb;
    public float viscosity = 0.5f;
    public float whro = 1000;
    public float whroSteel = 8050;
    public float balsa_wood_density = 160;
    public float greenheart_wood_density = 1040;
    public float persimmon_wood_density = 900;
    public float waterGum_wood_density = 1000;
    public float dummy_whro = 1040;
    public float gravity = -9.81f;

    private void Start() {

        // UnityEngine.Random is global, so this seed fixes the sequence for every later Random
        // call in the game.
        Random.InitState(0);

        rb.velocity = Vector3.left * 5 + Vector3.forward * 5;
        rb.mass = dummy_whro;
    }

    void FixedUpdate()
    {
        // gravitation

        BoxCollider box = GetComponent<BoxCollider>();

        // Corners are built around the local origin, not box.center, from half the collider size:
        // a size of (2, 2, 2) gives corners at ±1 on each axis.
        Vector3[] bounds = BoxBounds(box.size / 2, new Vector3());

        Vector3 aveCenter = new Vector3();
        int total = 0;

        Vector3 Side = Vector3.Cross( rb.velocity, Vector3.up );
        Vector3 Forward = Vector3.Cross(rb.velocity, Side);

        Debug.DrawRay(transform.position + rb.velocity.normalized * 5, Side.normalized * 5, Color.magenta);
        Debug.DrawRay(transform.position, rb.velocity.normalized * 5, Color.yellow);
        Debug.DrawRay(transform.position + rb.velocity.normalized * 5, Forward.normalized * 5, Color.red);

        Debug.Log(Forward);

        // With the defaults this upward force is 9810 N, while the gravity force applied below is
        // 1040 × -9.81 = -10202.4 N.
        Vector3 up = new Vector3(0, whro * - gravity, 0);
        
        for (int i = 0; i < bounds.Length; i++ )
        {

            Vector3 origin = transform.TransformPoint(bounds[i]);

            Debug.DrawLine(origin, transform.position, Color.blue);

            if (UnderCheck( origin, new Vector3()))
            {
                

                aveCenter += origin;
                total += 1;
            }   
        }
        // When no corner is under water, total becomes 1, so aveCenter stays the zero vector
        // instead of dividing by zero.
        if (total == 0 ) total = 1;
        aveCenter /= total;

        Debug.DrawRay(aveCenter, up, Color.green);

        

        rb.AddForce(new Vector3(0, dummy_whro * gravity, 0), ForceMode.Force); // apply physics

        // buoyancy

        // calulate the displacement of fluid

        for (int i = 0; i < bounds.Length; i++) 
        {
            
        }

        if (UnderCheck())
        {
            
            rb.AddForceAtPosition(up, aveCenter, ForceMode.Force);

            // Drag opposes velocity in proportion to viscosity and acts at the object's position.
            rb.AddForceAtPosition(rb.velocity * -1 * viscosity, transform.position, ForceMode.Force);
        }
        
    }

    public Vector3[] BoxBounds(Vector3 size, Vector3 center)
    {
        Vector3[] output = new Vector3[8]; // Array to hold the positions

        // index as a bitwise number
        output[0] = new Vector3(center.x + size.x, center.y + size.y, center.z + size.z); //111
        output[1] = new Vector3(center.x - size.x, center.y + size.y, center.z + size.z); //101
        output[2] = new Vector3(center.x + size.x, center.y - size.y, center.z + size.z); //011
        output[3] = new Vector3(center.x - size.x, center.y - size.y, center.z + size.z); //001
        output[4] = new Vector3(center.x + size.x, center.y + size.y, center.z - size.z); //110
        output[5] = new Vector3(center.x - size.x, center.y + size.y, center.z - size.z); //100
        output[6] = new Vector3(center.x + size.x, center.y - size.y, center.z - size.z); //010
        output[7] = new Vector3(center.x - size.x, center.y - size.y, center.z - size.z); //000

        return output;
    }

    public bool UnderCheck()
    {
        return (transform.position.y < 0) ? true : false;
    }

    /// <summary>
    /// Compares heights only, so the x and z of fluidHeight have no effect.
    /// </summary>
    public bool UnderCheck(Vector3 origin, Vector3 fluidHeight)
    {
        return (origin.y < fluidHeight.y) ? true : false;
    }
    


}
