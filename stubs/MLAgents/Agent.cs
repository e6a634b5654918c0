// Small working replacement for the ML-Agents toolkit's Agent, written from the scripts' calls.
using System.Collections.Generic;
using UnityEngine;

namespace MLAgents
{
    public class Agent : MonoBehaviour
    {
        // What the academy hands the trainer after each step.
        internal List<float> observations = new List<float>();
        internal float reward;
        // A new agent counts as done, so the academy resets it before its first step.
        internal bool done = true;

        // An agent added to the scene joins the scene's academy.
        void OnEnable()
        {
            Academy.current.agents.Add(this);
        }

        public virtual void AgentReset()
        {
        }

        public virtual void CollectObservations()
        {
        }

        public virtual void AgentAction(float[] vectorAction, string textAction)
        {
        }

        protected void AddVectorObs(Vector3 observation)
        {
            observations.Add(observation.x);
            observations.Add(observation.y);
            observations.Add(observation.z);
        }

        protected void SetReward(float reward)
        {
            this.reward = reward;
        }

        protected void Done()
        {
            done = true;
        }
    }
}
