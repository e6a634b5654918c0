// Stand-in for the Unity engine's Rigidbody, Collision and ContactPoint (Unity and its physics are
// not rebuilt here): only what the scripts call. The example's frame does the physics step.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        Vector3? movedTo;

        public Vector3 position
        {
            get { return transform.position; }
        }

        // As in Unity, the move takes effect at the next physics step, not at once.
        public void MovePosition(Vector3 position)
        {
            movedTo = position;
        }

        // The physics step, called by the example's frame.
        public void Simulate()
        {
            if (movedTo.HasValue)
            {
                transform.position = movedTo.Value;
                movedTo = null;
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    // The touch that the example's physics step reports. No solver runs, so impulse stays zero.
    public class Collision
    {
        ContactPoint[] points;
        public Vector3 impulse;

        public Collision(Vector3[] contactPoints)
        {
            points = new ContactPoint[contactPoints.Length];
            for (int i = 0; i < contactPoints.Length; i++)
            {
                points[i].point = contactPoints[i];
            }
        }

        // A new copy at every read, as in Unity.
        public ContactPoint[] contacts
        {
            get { return (ContactPoint[])points.Clone(); }
        }

        public int GetContacts(ContactPoint[] contacts)
        {
            int count = Math.Min(points.Length, contacts.Length);
            Array.Copy(points, contacts, count);
            return count;
        }

        public ContactPoint GetContact(int index)
        {
            return points[index];
        }
    }
}
