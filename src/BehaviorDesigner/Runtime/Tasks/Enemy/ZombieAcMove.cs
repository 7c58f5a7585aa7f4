/*
 * Behavior tree action that sends the NavMeshAgent toward the tree's m_nextTarget at the enemy's
 * speed and succeeds once the destination is set, not on arrival.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 行为：到指定的位置(跑动)
    /// </summary>
    [TaskCategory("Enemy/")]
    public class ZombieAcMove : Action
    {
        private NavMeshAgent m_agent;
        private EnemyModel m_enemyModel;

        private SharedVector3 m_nextTarget;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_agent = GetComponent<NavMeshAgent>();
        }

        public override TaskStatus OnUpdate()
        {
            m_agent.speed = (float)m_enemyModel.Enemy_speed;
            // The agent is enabled before SetDestination, which only works on an active agent.
            m_agent.enabled = true;

            m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
            m_agent.SetDestination(m_nextTarget.Value);

            return TaskStatus.Success;
        }
    }
}
