// Small working replacement for the ML-Agents toolkit's Academy, written from the scripts' calls.
// The trainer, a separate learning process in the real toolkit, is not rebuilt: whoever stands in
// for it sets action and is handed what each step sends back through trainer.
using System.Collections.Generic;
using UnityEngine;

namespace MLAgents
{
    public class Academy : MonoBehaviour
    {
        // The scene's academy, which its agents join.
        internal static Academy current;
        internal List<Agent> agents = new List<Agent>();

        // The trainer's action for the next step.
        public float[] action;
        // Handed each agent's observations, reward and done after each step.
        public System.Action<float[], float, bool> trainer;

        void Awake()
        {
            current = this;
        }

        void FixedUpdate()
        {
            foreach (Agent agent in agents)
            {
                if (agent.done)
                {
                    agent.AgentReset();
                    agent.done = false;
                }
                agent.observations.Clear();
                agent.reward = 0f;
                agent.CollectObservations();
                agent.AgentAction(action, "");
                if (trainer != null)
                {
                    trainer(agent.observations.ToArray(), agent.reward, agent.done);
                }
            }
        }
    }
}
