using UnityEngine;

/// <summary>
/// Logs, each frame, the mesh vertex nearest the Marker body.
/// </summary>
public class PinVertex : MonoBehaviour
{

    Vector3[] vertices;
    Mesh mesh;
    public Rigidbody Marker;


    // Start is called before the first frame update
    void Start()
    {

        // Get the mesh (IMPORTANT: if we access the vertices of the 
        // original mesh we will change the size of the cloth over time)
        // see https://docs.unity3d.com/ScriptReference/Mesh-vertices.html
        mesh = GetComponent<MeshFilter>().mesh;
        // Read once here, so deformation after Start is not seen.
        vertices = mesh.vertices;

    }

    // Update is called once per frame
    void Update()
    {

        // If no vertex is within 100 units, index 0 is reported with distance 100.
        float dist = 100f;
        int min_dist_index = 0;

        for (int i = 0; i < vertices.Length; i++)
        {
            var d = Vector3.Distance(this.transform.TransformPoint(vertices[i]), Marker.transform.position);
            if (d < dist)
            {
                dist = d;
                min_dist_index = i;
            }
        }

        Debug.Log("min distance vertex index:  " + min_dist_index + "  min distance: " + dist);
    }
}
