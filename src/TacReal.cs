/*
 * ML-Agents agent that rewards the offset point for travelling around the rectangle with corners
 * (0,0), (20,0), (20,-10) and (0,-10). Each edge pays a centring term plus the step's progress in
 * one direction of travel. AgentReset starts it on a random edge, and last_x and last_z carry the
 * previous position between AgentAction calls to measure that progress.
 */
using System.Collections.Generic;
using UnityEngine;
using MLAgents;

public class TacReal : Agent
{
    private Rigidbody rb;

    Vector3[] vertices;
    Mesh mesh;
    public Vector3 delta;

    public float speed = 1f;
    private List<float> observation = new List<float>();
    int NumContactPoints;

    public float reward_offset = 10f;
    public float run_away_punish = -50f;

    private Vector3 CentralPinPos;
    private int[] vertex_list = new int[] { 2386, 4249, 4064, 3888, 3730, 3582, 2581, 3406, 4284, 4101, 3925, 3768, 3631, 2777, 2547, 2337, 4320, 4136, 3959, 3804, 3662, 2948, 2741, 2515, 3392, 4356, 4169, 3996, 3840, 3680, 3102, 2911, 2707, 2484, 2304, 4387, 4201, 4013, 3823, 3646, 3238, 3069, 2876, 2671, 2450, 2275, 4404, 4186, 3979, 3786, 6578, 3213, 3034, 2846, 2635, 2435, 2287, 4372, 4153, 3943, 3758, 3170, 3000, 2829, 2653, 2467, 2321, 4338, 4118, 3907, 3152, 3017, 2860, 2689, 2499, 2353, 4302, 4083, 3186, 3051, 2893, 2723, 2530, 2371, 4266, 3221, 3084, 2931, 2760, 2563, 2404 };
    float movement;
    /// <summary>
    /// Position of the point at the previous action, or the start position right after a reset.
    /// </summary>
    float last_x;
    float last_z;

    void Start()
    {

        rb = GetComponent<Rigidbody>();
        mesh = GetComponent<MeshFilter>().mesh;
        vertices = mesh.vertices;
        TacFollowAgent2.reset = 0;
    }
    public override void AgentReset()

    {
        // A draw in [0, 4) picks one of four edges with equal chance, and then a random position
        // along that edge.
        float start_num = Random.Range(0f, 4f);

        if (start_num < 1)
        {
            last_x = Random.Range(0f, 20f);
            last_z = 0f;
        }

        if (start_num >= 1 && start_num < 2)
        {
            last_x = 20f;
            last_z = Random.Range(-10f, 0f);
        }

        if (start_num >= 2 && start_num < 3)
        {
            last_x = Random.Range(0f, 20f);
            last_z = -10f;
        }

        if (start_num >= 3)
        {
            last_x = 0f;
            last_z = Random.Range(-10f, 0f);
        }

        CentralPinPos = new Vector3(last_x, 1.0f, last_z);
        // Places the body so that its position plus delta lands on the chosen start point.
        transform.position = CentralPinPos - delta;

        rb.velocity = Vector3.zero;
        NumContactPoints = 0;
        // Signals MeshDeformer1 to redraw its parameters.
        TacFollowAgent2.reset = 1;
        Debug.Log("Reset");
    }

    public override void CollectObservations()
    {
       
        // Observe the agent's position
        AddVectorObs(this.transform.position);

        for (int i = 0; i < vertex_list.Length; i++)
        {
            // The offsets use the CentralPinPos last set by AgentReset or AgentAction, because
            // this method does not recompute it.
            AddVectorObs(transform.TransformPoint(vertices[vertex_list[i]])-CentralPinPos);
        }

        Debug.Log("pin position: " + transform.TransformPoint(vertices[vertex_list[45]]));
        Debug.Log("moving center position: " + transform.position);

    }

    void OnCollisionEnter(Collision collision)
    {
        NumContactPoints = collision.contacts.Length;
        Debug.Log("Collide: " + NumContactPoints);
 
    }

    void Update()
    {
       
        // Refreshes vertices so observations follow the mesh deformation.
        vertices = mesh.vertices;
    }

    public override void AgentAction(float[] vectorAction, string textAction)

    {
        movement = speed * Time.fixedDeltaTime;
        Debug.Log("speed:" + vectorAction);

        // Moves in x and z by action times speed times the fixed step.
        rb.MovePosition(this.transform.position + new Vector3(movement * vectorAction[0], 0f, movement * vectorAction[1]));
        CentralPinPos = this.transform.position + delta;
        Debug.Log("pos: " + CentralPinPos);

        float cordx = CentralPinPos[0];
        float cordz = CentralPinPos[2];

        float reward = 0;
        float max_reward = 1.0f;
        // Each edge accepts points within epsilon of its line, giving bands 2 units wide.
        float epsilon = 1.0f;

        //Left Segment
        if (cordx > (0.0f - epsilon) && cordx < (20f - epsilon) && cordz > (0f - epsilon) && cordz < (0f + epsilon))
        {
            // Along z = 0, movement toward +x is rewarded. Example: at (5, 1, 0.2) with last_x
            // 4.8, reward = 1 * (1 - 0.04) + 0.2 = 1.16.
            reward += max_reward * (1.0f - Mathf.Pow(cordz, 2)) + cordx - last_x;
        }
        //Up Segment
        if (cordx > (20f - epsilon) && cordx < (20f + epsilon) && cordz > (-10f + epsilon) && cordz < (0f + epsilon))
        {
            // Along x = 20, movement toward -z is rewarded.
            reward += max_reward * (1.0f - Mathf.Pow(cordx - 20f, 2)) - (cordz - last_z);
        }
        //Right Segment
        if (cordx > (0f + epsilon) && cordx < (20f + epsilon) && cordz > (-10f - epsilon) && cordz < (-10f + epsilon))
        {
            // Along z = -10, movement toward -x is rewarded.
            reward += max_reward * (1.0f - Mathf.Pow(cordz + 10, 2)) - (cordx - last_x);
        }
      
        //Left Segment 2
        if (cordx > (0.0f - epsilon) && cordx < (0f + epsilon) && cordz > (-10f - epsilon) && cordz < (0f - epsilon))
        {
            // Along x = 0, movement toward +z is rewarded, which closes the loop back to the first
            // edge.
            reward += max_reward * (1.0f - Mathf.Pow(cordx,2)) + cordz - last_z;
        }

        // Saved after scoring, so each call measures progress over exactly one action.
        last_z = cordz;
        last_x = cordx;


        Debug.Log("Reward: " + reward);
        SetReward(reward);


        // The only end condition: leaving the box with x from -2 to 22 or z from -12 to 2.
        if (cordz > 2f || cordz < -12f || cordx < -2f || cordx > 22f)
        {
            Done();
        }
    }
}
