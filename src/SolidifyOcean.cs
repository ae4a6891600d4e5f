/*
 * Gives a floating body buoyancy against the animated Perlin-noise ocean. waterPressure samples
 * the same noise the terrain and isUnder use, and returns each vertex's depth below the surface.
 * applyForces turns those depths into upward forces at the vertex points.
 */
using UnityEngine;

public class SolidifyOcean : PointForce {
    public override void pointForce(Rigidbody rb, Vector3 impact, Vector3 direction, float force) {
        // The direction is normalized, so only force sets the magnitude.
        rb.AddForceAtPosition(direction.normalized * force, impact);
    }

    public override void applyForces(float[] forces) {
        for (int i = 0; i < forces.Length; i++) {
            // The share of each vertex shrinks with mass and vertex count. For example, with depth
            // 2, mass 1, 4 vertices, pressure 10 and vy 0: 2 / 4 × 100 = 50.
            float newForce = ((forces[i] / (rb.mass * forces.Length)) * ((pressurePerMeter*pressurePerMeter) - (rb.velocity.y*rb.velocity.y*rb.velocity.y)));
            if(forces[i] > 0) {
                // Submerged vertices get at most mass * pressurePerMeter either way.
                pointForce(rb, vertices[i] + this.transform.position, Vector3.up, (Mathf.Abs(newForce)>(rb.mass*pressurePerMeter))? Mathf.Sign(newForce) * (rb.mass*pressurePerMeter) :newForce);
            }else { 
                // Vertices above the surface push only when the upward velocity exceeds the mass
                // value. Otherwise they push with 0.
                pointForce(rb, vertices[i] + this.transform.position, Vector3.up, ((rb.velocity.y > (rb.mass))? (forces[i]-rb.velocity.y)/pressurePerMeter : 0));
            }
        }
    }

    public override float[] waterPressure(int xSize, int zSize, int ySize, int xDeviation, int zDeviation, int offset, int counter) {
       
        float[] pressureForces = new float[vertices.Length];
        for (int i = 0; i < vertices.Length; i++) {
            // Vertex offsets are added to the position without rotation, so tilting does not move
            // the sample points.
            Vector2 worldXZ = new Vector2(this.transform.position.x+vertices[i].x,this.transform.position.z+vertices[i].z);
            // Positive when the vertex is below the wave surface, negative when above.
            pressureForces[i] = (Mathf.PerlinNoise(((worldXZ.x + counter) / (xSize)) + offset, ((worldXZ.y + counter) / (zSize)) + offset) * ySize) - (vertices[i].y+this.transform.position.y);
            
        }
        return pressureForces;
    }

}
