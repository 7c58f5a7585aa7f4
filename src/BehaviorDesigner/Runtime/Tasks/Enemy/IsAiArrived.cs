/*
 * Conditional that succeeds once the NavMeshAgent is enabled, has a complete path, has no path
 * pending and has at most 0.5 units left. On that tick it also raises a guide event and, for
 * PEOPLE and BOSSPEOPLE enemies, a PEOPLE_ARRIVED event.
 */
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{    
    [TaskCategory("Enemy")]
    public class IsAiArrived : Conditional
    {
        NavMeshAgent m_agent;

        EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_agent = GetComponent<NavMeshAgent>();
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret = TaskStatus.Failure;
            // A disabled agent fails at once. The pathPending check keeps remainingDistance from
            // being trusted while a new path is still being computed.
            if (m_agent.enabled && m_agent.pathStatus == NavMeshPathStatus.PathComplete && m_agent.remainingDistance <= 0.5f && !m_agent.pathPending)
            {
                // Arrived holds a guide id as text, and "-1" means none. Any other value must
                // parse as an int, or int.Parse throws. Both events are sent on every update that
                // finds the agent arrived, not just the first.
                if ("-1" != m_enemyModel.Arrived)
                    vp_GlobalEvent<int>.Send("GUIDE_START", int.Parse(m_enemyModel.Arrived));
                if (m_enemyModel.enemy_type == (int)AIType.PEOPLE || m_enemyModel.enemy_type == (int)AIType.BOSSPEOPLE)
                    vp_GlobalEvent.Send("PEOPLE_ARRIVED");
                ret = TaskStatus.Success;
            }
            return ret;
        }
    }
}
