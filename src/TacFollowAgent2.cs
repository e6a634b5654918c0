/*
 * ML-Agents agent that slides its rigidbody in the XZ plane from two continuous actions. It
 * observes its own position, the target's position and selected cloth vertices, and is rewarded
 * for keeping the point offset by delta inside three rectangles and near Target. Its static reset
 * flag is shared with MeshDeformer1 and the other agents.
 */
using System.Collections.Generic;
using UnityEngine;
using MLAgents;

public class TacFollowAgent2 : Agent
{
    private Rigidbody rb;

    public Rigidbody Target;

    Vector3[] vertices;
    Mesh mesh;
    public Vector3 delta;

    private List<float> observation = new List<float>();
    int NumContactPoints;

    public float reward_offset = 10f;
    /// <summary>
    /// Shared flag: AgentReset sets it to 1, and MeshDeformer1.Update re-randomizes its parameters
    /// and sets it back to 0.
    /// </summary>
    public static int reset;
    private Vector3 CentralPinPos;
    /// <summary>
    /// Indices into the mesh vertex array. Each index must be below the vertex count, or
    /// CollectObservations throws.
    /// </summary>
    private int[] vertex_list = new int[] { 2386, 4249, 4064, 3888, 3730, 3582, 2581,3406, 4284, 4101, 3925, 3768, 3631, 2777, 2547, 2337, 4320, 4136, 3959, 3804, 3662, 2948, 2741, 2515, 3392, 4356, 4169, 3996, 3840, 3680, 3102, 2911, 2707, 2484, 2304, 4387, 4201, 4013, 3823, 3646, 3238, 3069, 2876, 2671, 2450, 2275, 4404, 4186, 3979, 3786, 6578, 3213, 3034, 2846, 2635, 2435, 2287, 4372, 4153, 3943, 3758, 3170, 3000, 2829, 2653, 2467, 2321, 4338, 4118, 3907, 3152, 3017, 2860, 2689, 2499, 2353, 4302, 4083, 3186, 3051, 2893, 2723, 2530, 2371, 4266, 3221, 3084, 2931, 2760, 2563, 2404 };
    float movement;
    public float run_away_punish = -50f;

    void Start()
    {

        rb = GetComponent<Rigidbody>();
        mesh = GetComponent<MeshFilter>().mesh;
        vertices = mesh.vertices;
        reset = 0;
    }
    public override void AgentReset()

    {
        CentralPinPos = new Vector3(0.0f, 1.0f, 0.0f);

        // Places the body so that its position plus delta lands at (0, 1, 0).
        transform.position = CentralPinPos - delta;

        rb.velocity = Vector3.zero;
        NumContactPoints = 0;
        reset = 1;
        Debug.Log("Reset");
    }

    public override void CollectObservations()
    {
        // Observe the agent's position
        AddVectorObs(this.transform.position);

        //observe target position

        AddVectorObs(Target.transform.position);

        //obervation all the vertices of the cloth
        for (int i = 0; i < vertex_list.Length; i++)
        {
            // Adds three floats per listed vertex in world space. The vertex array is refreshed
            // from the mesh in Update.
            AddVectorObs(transform.TransformPoint(vertices[vertex_list[i]]));
        }

        Debug.Log("pin position: " + transform.TransformPoint(vertices[vertex_list[45]]));

    }

    void OnCollisionEnter(Collision collision)
    {
        NumContactPoints = collision.contacts.Length;
        Debug.Log("Collide: " + NumContactPoints);
    }

    void Update()
    {
        // Re-reads the vertices each frame so observations follow the deformation written by
        // MeshDeformer1.
        vertices = mesh.vertices;
    }

    public float speed = 1f;

    public override void AgentAction(float[] vectorAction, string textAction)

    {
        movement = speed * Time.fixedDeltaTime;
        Debug.Log("speed:" + vectorAction);

        // Action 0 drives x and action 1 drives z. Each is scaled by speed times the fixed step,
        // so an action of 1 moves 0.02 units at a 0.02 step.
        rb.MovePosition(this.transform.position + new Vector3(movement * vectorAction[0], 0f, movement * vectorAction[1]));
        CentralPinPos = this.transform.position + delta;

        float cordx = CentralPinPos[0];
        float cordz = CentralPinPos[2];

        // Starts at -10, and each rectangle holding the point adds 11. The rectangles use strict
        // bounds, so a point on a shared edge such as x = 4 earns none of them.
        float reward = -10f;

        //Left Segment
        if (cordx > 0.0 && cordx < 4.0 && cordz > -1.0 && cordz < 1.0)
        {
            reward += 11f;
        }
        //Up Segment
        if (cordz > -7.0 && cordz < 1.0 && cordx > 4.0 && cordx < 6.0)
        {
            reward += 11f;
        }
        //Right Segment
        if (cordx > 4.0 && cordx < 12.0 && cordz > -9.0 && cordz < -7.0)
        {
            reward += 11f;
        }

        float distance = Vector3.Distance(Target.position, CentralPinPos);

        // Adds 10 at zero distance and 1 at distance 9. Example: at (2, 1, 0) in the left
        // rectangle with the target 4 away, reward = -10 + 11 + 10/5 = 3.
        reward += reward_offset / (distance + 1f);

        // Leaving a 50-unit radius around the origin adds run_away_punish and ends the episode.
        // SetReward below still records the combined value.
        if (Vector3.Distance(new Vector3(0f, 0f, 0f), CentralPinPos) > 50f)
        {
            reward += run_away_punish;
            Done();
        }

        SetReward(reward);

        if (distance < 1.0f & distance > -1.0f)
        {
            Done();
        }
        if (transform.position.y < 0)
        {
            Done();
        }
    }
}
