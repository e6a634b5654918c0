// The start. It does the part of Unity, which builds the scene set up in its editor and runs the
// frames, and of the ML-Agents trainer, which sends each step's action: one frame for each line of
// standard input, `<action0> <action1> [KeyCode] [x,y,z ...]`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using MLAgents;

public class Program
{
    public SoftAcademy academy;
    public GameObject pad;
    public Rigidbody target;
    public GameObject camera;
    GameObject[] scene;
    bool touching;

    public Program(string agentName)
    {
        GameObject academyObject = new GameObject();
        academy = academyObject.AddComponent<SoftAcademy>();

        pad = new GameObject();
        pad.transform.position = new Vector3(0f, 1f, 0f);
        pad.AddComponent<MeshFilter>().mesh = PlaceholderPad();
        pad.AddComponent<MeshCollider>();
        pad.AddComponent<Rigidbody>();
        Component agent = pad.AddComponent(typeof(SoftAcademy).Assembly.GetType(agentName, true));
        pad.AddComponent<MeshDeformer1>();
        PinVertex pinVertex = pad.AddComponent<PinVertex>();

        // The far end of the track. TacReal has no Target.
        GameObject targetObject = new GameObject();
        targetObject.transform.position = new Vector3(11f, 1f, -8f);
        target = targetObject.AddComponent<Rigidbody>();
        agent.GetType().GetField("Target")?.SetValue(agent, target);
        pinVertex.Marker = target;

        camera = new GameObject();
        camera.transform.position = new Vector3(5f, 10f, -4f);
        camera.AddComponent<CameraFollow>().target = pad.transform;

        GameObject timescale = new GameObject();
        timescale.AddComponent<AdjustTrainingTimescale>();

        scene = new GameObject[] { academyObject, pad, targetObject, camera, timescale };
        Send("Start");
    }

    // Blank art: a flat 82 by 82 grid, 0.1 apart and centred on the pad, for the agents observe
    // vertices up to 6578.
    static Mesh PlaceholderPad()
    {
        Vector3[] vertices = new Vector3[82 * 82];
        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i] = new Vector3((i % 82 - 40.5f) * 0.1f, 0f, (i / 82 - 40.5f) * 0.1f);
        }
        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        return mesh;
    }

    void Send(string methodName)
    {
        foreach (GameObject gameObject in scene)
        {
            gameObject.SendMessage(methodName);
        }
    }

    // One frame in Unity's order: FixedUpdate, the physics step, then Update.
    public void Frame(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        academy.action = new float[] { Number(words[0]), Number(words[1]) };
        Input.keyDown = null;
        List<Vector3> contacts = new List<Vector3>();
        foreach (string word in words.Skip(2))
        {
            if (word.Contains(','))
            {
                float[] xyz = word.Split(',').Select(Number).ToArray();
                contacts.Add(new Vector3(xyz[0], xyz[1], xyz[2]));
            }
            else
            {
                Input.keyDown = Enum.Parse<KeyCode>(word);
            }
        }

        Send("FixedUpdate");

        // The moves take effect, then the contacts reach the pad as one collision.
        foreach (GameObject gameObject in scene)
        {
            gameObject.GetComponent<Rigidbody>()?.Simulate();
        }
        if (contacts.Count > 0)
        {
            pad.SendMessage(touching ? "OnCollisionStay" : "OnCollisionEnter", new Collision(contacts.ToArray()));
        }
        touching = contacts.Count > 0;

        Send("Update");
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static string Numbers(IEnumerable<float> values)
    {
        return string.Join(" ", values.Select(value => value.ToString("0.####", CultureInfo.InvariantCulture)));
    }

    static void Main(string[] args)
    {
        Program program = new Program(args.Length > 0 ? args[0] : "TacFollowAgent2");
        program.academy.trainer = (observations, reward, done) =>
            Console.WriteLine("trainer: observations " + Numbers(observations) + " reward " + Numbers(new[] { reward }) + " done " + done);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            program.Frame(line);
            Console.WriteLine("camera: " + program.camera.transform.position + " timeScale: " + Time.timeScale);
        }
    }
}
