// Stand-in for the Unity engine's Mesh, MeshFilter and MeshCollider (Unity is not rebuilt here):
// only what the scripts call.
namespace UnityEngine
{
    public class Mesh
    {
        Vector3[] vertexArray = new Vector3[0];

        // Copies both ways, as in Unity.
        public Vector3[] vertices
        {
            get { return (Vector3[])vertexArray.Clone(); }
            set { vertexArray = (Vector3[])value.Clone(); }
        }

        // Normals are only for a renderer, and none runs here.
        public void RecalculateNormals()
        {
        }
    }

    public class MeshFilter : Component
    {
        // The same instance at every read, so one script's writes reach the others.
        public Mesh mesh;
    }

    public class MeshCollider : Component
    {
        public Mesh sharedMesh;
    }
}
