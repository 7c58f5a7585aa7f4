/*
 * Sends the enemy running toward the tree's m_nextTarget. It switches the base layer to Run and
 * empties DownMask, copies the model's speed to the NavMeshAgent, enables the agent and sets its
 * destination. It returns Success without waiting for arrival.
 */
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcMove : Action
    {
        private NavMeshAgent m_agent;
        private EnemyModel m_enemyModel;
        private Animator m_animator;

        /// <summary>
        /// Re-read from the tree on every update, so a new m_nextTarget takes effect on the next
        /// run.
        /// </summary>
        private SharedVector3 m_nextTarget;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
            m_agent = GetComponent<NavMeshAgent>();
        }

        public override TaskStatus OnUpdate()
        {
            m_animator.CrossFade("Base Layer.Run",0.1f);
            m_animator.CrossFade("DownMask.Empty0", 0.1f);

            m_agent.speed = m_enemyModel.Enemy_speed;
            // The agent is enabled before SetDestination because Unity only accepts a destination
            // on an active agent.
            m_agent.enabled = true;
            m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
            m_agent.SetDestination(m_nextTarget.Value);
            return TaskStatus.Success;
        }
    }
}
