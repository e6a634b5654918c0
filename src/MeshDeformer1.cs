/*
 * Deforms this object's mesh like a soft sheet using a per-vertex spring-damper. OnCollisionStay
 * stores up to MaximumContactPoints contact points in local space. The next Update pushes every
 * vertex away from each stored point, springs all vertices back toward their original positions,
 * and writes the result to the mesh. The stiffness values are re-randomized whenever the static
 * TacFollowAgent2.reset flag is 1, and this class clears the flag back to 0.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class MeshDeformer1 : MonoBehaviour
{
    private Mesh deformingMesh;
    private MeshCollider meshCollider;
    private Vector3[] originalVertices, displacedVertices;
    private Vector3[] vertexVelocities;
    /// <summary>
    /// Sets the size of contact_points, which Start allocates once. Later contacts beyond this
    /// count are ignored.
    /// </summary>
    public int MaximumContactPoints = 100;

    //make cloth parameters have a variance
    private float force0 = 20f;
    /// <summary>
    /// Together with force0 and damping0, this is the centre of a uniform draw within plus or minus
    /// random_range (20 percent). For example, springForce is drawn between 24 and 36.
    /// </summary>
    private float springForce0 = 30f;
    private float damping0 = 20f;
    private float random_range = 0.2f;

    public float impulse_scale;
    private int NumContactPoints;
    private Vector3[] contact_points;
    private Vector3 impulse;
    private float agent_reset;
    /// <summary>
    /// Blend weight in AddForceToVertex: 20 percent of the force falls off with distance and 80
    /// percent falls off with squared distance.
    /// </summary>
    private float factor = 0.2f;
    private float uniformScale = 1f;
    private float force;
    private float springForce;
    private float damping;

    void Start()
    {
        deformingMesh = GetComponent<MeshFilter>().mesh;
        meshCollider = GetComponent<MeshCollider>();
        originalVertices = deformingMesh.vertices;
        // Keeps a separate working copy so the undeformed shape in originalVertices stays
        // available as the spring rest position.
        displacedVertices = new Vector3[originalVertices.Length];

        for (int i = 0; i < originalVertices.Length; i++)
        {
            displacedVertices[i] = originalVertices[i];
        }

        vertexVelocities = new Vector3[originalVertices.Length];
        impulse = new Vector3(0, 0, 0);
        impulse_scale = 5.0f;
        // A zero vector marks an empty slot, and Update skips zero entries.
        contact_points = new Vector3[MaximumContactPoints];
        for (int i = 0; i < MaximumContactPoints; i++)
        {
            contact_points[i] = new Vector3(0, 0, 0);
        }

        // The same three draws are repeated in Update after an episode reset, so each episode gets
        // fresh material values.
        force = Random.Range(force0 * (1 - random_range), force0 * (1 + random_range)); 
        springForce = Random.Range(springForce0 * (1 - random_range), springForce0 * (1 + random_range));
        damping = Random.Range(damping0 * (1 - random_range), damping0 * (1 + random_range)); 
        Debug.Log("Deformation Parameters: force " + force + " springForce " + springForce + " damping " + damping);
    }
    void OnCollisionStay(Collision collision)
    {

        // The count is capped so that contact_points is never indexed past its length.
        NumContactPoints = Mathf.Min(collision.GetContacts(collision.contacts), MaximumContactPoints);

        impulse = collision.impulse;
        for (int i = 0; i < NumContactPoints; i++)
        {
            // Points are stored in local space because displacedVertices and the forces are in
            // mesh space.
            contact_points[i] = transform.InverseTransformPoint(collision.GetContact(i).point);
        }
    }

    public void AddDeformingForce(Vector3 point, float force, Vector3 impulse, float impulse_scale)
    {

        for (int i = 0; i < displacedVertices.Length; i++)
        {
            AddForceToVertex(i, point, force, impulse, impulse_scale);
        }
    }

    void AddForceToVertex(int i, Vector3 point, float force, Vector3 impulse, float impulse_scale)
    {
        // The vector runs from the contact to the vertex, so the velocity added below pushes the
        // vertex away from the contact.
        Vector3 pointToVertex = displacedVertices[i] - point;
        pointToVertex *= uniformScale;
        // Divides by the time scale so that a faster simulation does not push harder on each step.
        force /= Time.timeScale;
        // Example with force 20, time scale 1 and scaled distance 1: 0.2*20/2 + 0.8*20/2 = 2 + 8 =
        // 10. At a 0.02 fixed step this adds a speed of 0.2.
        float attenuatedForce = (factor * force) / (1f + pointToVertex.magnitude) + ((1 - factor) * force) / (1f + pointToVertex.sqrMagnitude);
        float velocity = attenuatedForce * Time.fixedDeltaTime;
        vertexVelocities[i] += pointToVertex.normalized * velocity;
    }


    void Update()
    {
        for(int i = 0; i < NumContactPoints; i++)
        {
            // A real contact exactly at the local origin is skipped, because zero also means an
            // empty slot.
            if (contact_points[i] != new Vector3(0,0,0))
            {
                AddDeformingForce(contact_points[i], force, impulse, impulse_scale);
                contact_points[i] = new Vector3(0, 0, 0);
            }
        }

        if (NumContactPoints > 0)
        {
            // Reassigns the collider mesh only on frames that had contacts, so the collision shape
            // follows the deformation.
            meshCollider.sharedMesh = deformingMesh;
        }
        impulse = new Vector3(0, 0, 0);
        // This scale is read after the forces are applied, so AddForceToVertex uses the previous
        // frame's value.
        uniformScale = transform.localScale.x;
        for (int i = 0; i < displacedVertices.Length; i++)
        {
            UpdateVertex(i);
        }//for
        // The count is cleared only after the vertex loop, because UpdateVertex uses it to choose
        // the spring strength.
        NumContactPoints = 0;

        deformingMesh.vertices = displacedVertices;

        deformingMesh.RecalculateNormals();

        // The flag is set by the agents' AgentReset and read here once per frame.
        if (TacFollowAgent2.reset == 1)
        {
            force = Random.Range(force0 * (1 - random_range), force0 * (1 + random_range));
            springForce = Random.Range(springForce0 * (1 - random_range), springForce0 * (1 + random_range));
            damping = Random.Range(damping0 * (1 - random_range), damping0 * (1 + random_range));
            TacFollowAgent2.reset = 0;
            Debug.Log("Deformation Parameters: force " + force + " springForce " + springForce + " damping " + damping);
        }

    }//Update

    void UpdateVertex(int i)
    {
        Vector3 velocity = vertexVelocities[i];
        Vector3 displacement = displacedVertices[i] - originalVertices[i];

        // With no contacts this frame, the spring pull is ten times stronger, so the sheet
        // recovers its shape quickly.
        if (NumContactPoints == 0)
        {
            displacement *= 10f * uniformScale;
        }
        else
        {
            displacement *= uniformScale;
        }

        velocity -= displacement * springForce * Time.fixedDeltaTime;
        // The factor stays positive only while damping times fixedDeltaTime is below 1. With
        // damping 20 and a 0.02 step it is 0.6.
        velocity *= 1f - damping * Time.fixedDeltaTime;
        vertexVelocities[i] = velocity;
        // Dividing by uniformScale turns the scaled displacement back into local mesh units.
        displacedVertices[i] += velocity * Time.deltaTime / uniformScale;
    }//UpdateVertex
}
