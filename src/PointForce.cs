using UnityEngine;

/// <summary>
/// Base for forces sampled at points of a floating object. Each step measures the water pressure
/// at the sample vertices and turns it into forces on the Rigidbody.
/// </summary>
public abstract class PointForce : MonoBehaviour {
    public Rigidbody rb;
    /// <summary>
    /// Sample points relative to the object's position.
    /// </summary>
    public Vector3[] vertices;
    public float pressurePerMeter = 10f;

    protected void Awake() {
        // The script may sit on a child of the body it pushes.
        if (rb == null) {
            rb = GetComponentInParent<Rigidbody>();
        }
    }

    public void step(int xSize, int zSize, int ySize, int xDeviation, int zDeviation, int offset, int counter) {
        applyForces(waterPressure(xSize, zSize, ySize, xDeviation, zDeviation, offset, counter));
    }

    public abstract void pointForce(Rigidbody rb, Vector3 impact, Vector3 direction, float force);

    public abstract void applyForces(float[] forces);

    public abstract float[] waterPressure(int xSize, int zSize, int ySize, int xDeviation, int zDeviation, int offset, int counter);
}
