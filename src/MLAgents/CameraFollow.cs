using UnityEngine;

namespace MLAgents
{
    public class CameraFollow : MonoBehaviour
    {
        public Transform target;     //Grab target position from target transform
        private Vector3 offset;

        // Use this for initialization
        void Start()
        {
            // Captured once, so the camera keeps its starting offset from the target.
            offset = gameObject.transform.position - target.position;   //Set offset from the target to keep camera fixed
        }

        // Update is called once per frame
        void Update()
        {
            // Follows the target in x and z only and keeps its own height.
            Vector3 targetPos = new Vector3((target.position.x + offset.x), this.transform.position.y, (target.position.z + offset.z));    //Keep camera fixed and maintain height
            gameObject.transform.position = targetPos;  //Update cameras position as agent moves around
        }
    }
}
