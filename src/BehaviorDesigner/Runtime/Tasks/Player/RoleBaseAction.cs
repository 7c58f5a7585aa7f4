/*
 * Base for role actions. OnAwake caches BaseEnemy, NavMeshAgent and PathManager. OnUpdate calls
 * the virtual PlayAction only when the BaseEnemy component exists, and returns Success otherwise.
 * The same file also holds SetNavMeshAgent, which enables or disables the agent from an inspector
 * flag on each update.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


namespace BehaviorDesigner.Runtime.Tasks.Player
{
    public class RoleBaseAction : Action
    {
        protected Transform m_RoleTransform;
        protected BaseEnemy m_RoleBehave;
        protected TaskStatus m_State;
        protected NavMeshAgent m_NavAgent;
        protected PathManager m_Pathmanager;

        public override void OnAwake()
        {
            //重新获得transform 也可能使用task里面的transform
            m_RoleBehave = transform.GetComponent<BaseEnemy>();
            m_State = TaskStatus.Success;

            m_NavAgent = GetComponent<NavMeshAgent>();

            //获得寻路管理器
            m_Pathmanager = GetComponent<PathManager>();
        }

        public override TaskStatus OnUpdate()
        {
            // Default result used when no BaseEnemy is present and PlayAction is skipped.
            m_State = TaskStatus.Success;

            if (m_RoleBehave)
            {
                m_State = PlayAction();
            }
            return m_State;
        }

        /// <summary>
        /// Overridden by concrete role actions; its result becomes the task status.
        /// </summary>
        public virtual TaskStatus PlayAction()
        {
            return TaskStatus.Success;
        }

        public void SetNavAgendEnable(bool _value)
        {
            m_NavAgent.enabled = _value;
        }

        public void SetMoveSpeef(float _value)
        {
            m_NavAgent.speed = _value;
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class SetNavMeshAgent : Action
    {
        private NavMeshAgent m_NavAgent;

        [SerializeField]
        public bool IsEnableAgent;

        public override void OnAwake()
        {
            m_NavAgent = GetComponent<NavMeshAgent>();
        }

        public override TaskStatus OnUpdate()
        {
            // Applied on every update regardless of the agent's current state.
            m_NavAgent.enabled = IsEnableAgent;
            return TaskStatus.Success;
        }

    }

}
