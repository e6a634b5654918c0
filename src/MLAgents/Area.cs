using UnityEngine;

namespace MLAgents
{
    /// <summary>
    /// All hooks are empty. Subclasses override ResetArea, and the base version does nothing.
    /// </summary>
    public class Area : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// Resets the ground and all agents in the area
        /// </summary>
        public virtual void ResetArea()
        {

        }
    }
}
