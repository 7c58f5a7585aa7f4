/*
 * Applies a fixed NavMeshAgent speed set in the inspector and returns Success.
 */
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcMoveSpeed : Action
    {
        private NavMeshAgent m_agent;

        [SerializeField]
        private float AgentSpeed;

        public override void OnAwake()
        {
            m_agent = GetComponent<NavMeshAgent>();
        }

        public override TaskStatus OnUpdate()
        {
            // A value of 0 means "leave the current speed alone" rather than "stop".
            if (AgentSpeed != 0)
            {
                if (m_agent.speed != AgentSpeed)
                {
                    m_agent.speed = AgentSpeed;
                }
            }

            return TaskStatus.Success;
        }
    }
}
