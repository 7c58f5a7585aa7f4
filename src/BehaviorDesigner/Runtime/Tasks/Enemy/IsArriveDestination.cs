/*
 * Conditional that succeeds when the NavMeshAgent is enabled, its path is complete, no path is
 * pending and at most 0.5 units remain. It is the arrival test of IsAiArrived without the events.
 */
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    class IsArriveDestination : Conditional
    {
        NavMeshAgent m_agent;

        public override void OnStart()
        {
            // Fetched in OnStart, so the agent is looked up again each time the task starts.
            m_agent = GetComponent<NavMeshAgent>();
        }

        public override TaskStatus OnUpdate()
        {
            if (m_agent.enabled && m_agent.pathStatus == NavMeshPathStatus.PathComplete && m_agent.remainingDistance <= 0.5 && !m_agent.pathPending)
            {
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
    }
}
