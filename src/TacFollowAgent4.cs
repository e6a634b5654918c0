/*
 * ML-Agents agent with the same movement, centre-line segment reward and shared reset flag as
 * TacFollowAgent3. It observes the offset point itself instead of its own and the target's
 * positions. The reward starts from 2 * reward_offset, and leaving a fixed box around the track
 * also ends the episode.
 */
using System.Collections.Generic;
using UnityEngine;
using MLAgents;

public class TacFollowAgent4 : Agent
{
    private Rigidbody rb;

    public Rigidbody Target;

    Vector3[] vertices;
    Mesh mesh;
    public Vector3 delta;

    private List<float> observation = new List<float>();
    int NumContactPoints;

    private Vector3 CentralPinPos;
    private int[] vertex_list = new int[] { 2386, 4249, 4064, 3888, 3730, 3582, 2581, 3406, 4284, 4101, 3925, 3768, 3631, 2777, 2547, 2337, 4320, 4136, 3959, 3804, 3662, 2948, 2741, 2515, 3392, 4356, 4169, 3996, 3840, 3680, 3102, 2911, 2707, 2484, 2304, 4387, 4201, 4013, 3823, 3646, 3238, 3069, 2876, 2671, 2450, 2275, 4404, 4186, 3979, 3786, 6578, 3213, 3034, 2846, 2635, 2435, 2287, 4372, 4153, 3943, 3758, 3170, 3000, 2829, 2653, 2467, 2321, 4338, 4118, 3907, 3152, 3017, 2860, 2689, 2499, 2353, 4302, 4083, 3186, 3051, 2893, 2723, 2530, 2371, 4266, 3221, 3084, 2931, 2760, 2563, 2404 };
    float movement;
    public float run_away_punish = -50f;

    void Start()
    {

        rb = GetComponent<Rigidbody>();
        mesh = GetComponent<MeshFilter>().mesh;
        vertices = mesh.vertices;
        // The mesh deformer reads this static field, so every agent variant writes it on the
        // TacFollowAgent2 class.
        TacFollowAgent2.reset = 0;
    }
    public override void AgentReset()

    {
        CentralPinPos = new Vector3(0.0f, 1.0f, 0.0f);

        transform.position = CentralPinPos - delta;

        rb.velocity = Vector3.zero;
        NumContactPoints = 0;
        // Signals MeshDeformer1 to redraw its stiffness values for the new episode.
        TacFollowAgent2.reset = 1;
        Debug.Log("Reset");
    }

    public override void CollectObservations()
    {
       
        // Recomputed here because the body may have moved since the last AgentAction.
        CentralPinPos = this.transform.position + delta;

        //observe pin position relative to the roll pin
        AddVectorObs(CentralPinPos);
        Debug.Log("ceter pin: " + CentralPinPos);

        //obervation all the vertices of the cloth
        for (int i = 0; i < vertex_list.Length; i++)
        {
            // Adds three world-space floats per listed vertex, read from the copy refreshed in
            // Update.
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
        // Keeps the vertex copy in step with the deformed mesh.
        vertices = mesh.vertices;
    }

    public float speed = 1f;
    public float reward_offset = 5f;

    public override void AgentAction(float[] vectorAction, string textAction)

    {
        movement = speed * Time.fixedDeltaTime;
        Debug.Log("speed:" + vectorAction);

        // Moves in x and z by action times speed times the fixed step.
        rb.MovePosition(this.transform.position + new Vector3(movement * vectorAction[0], 0f, movement * vectorAction[1]));
        CentralPinPos = this.transform.position + delta;

        float cordx = CentralPinPos[0];
        float cordz = CentralPinPos[2];

        // With reward_offset 5 the base is 10, so the total stays positive near the track.
        float reward = 2.0f * reward_offset;

        //Left Segment
        if (cordx > 0.0 && cordx < 4.0)
        {
            // Centre line z = 0, applied for x between 0 and 4.
            reward += 2.0f - Mathf.Pow(cordz, 2);
        }
        //Up Segment
        if (cordz > -7.0 && cordz < 1.0)
        {
            // Centre line x = 5, applied for any x while z is between -7 and 1, so it can overlap
            // the other terms.
            reward += 2.0f - Mathf.Pow(cordx - 5, 2);
        }
        //Right Segment
        if (cordx > 4.0 && cordx < 12.0)
        {
            // Centre line z = -8, applied for x between 4 and 12.
            reward += 2.0f - Mathf.Pow(cordz + 8, 2);
        }

        float distance = Vector3.Distance(Target.position, CentralPinPos);

        // Example with the point on a centre line inside one segment only and the target 3 away:
        // 10 + 2 + (5 - 3) = 14.
        reward += reward_offset - distance;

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

        // Ends the episode outside x from -2 to 14 or z from -10 to 2. This box sits inside the
        // 50-unit radius check.
        if (cordz > 2f || cordz < -10f || cordx < -2f || cordx > 14f)
        {
            Done();
        }


        if (transform.position.y < 0)
        {
            Done();
        }
    }
}
