/*
 * Base for role conditions. OnAwake caches the BaseEnemy behaviour, NavMeshAgent and PathManager
 * on the same object. OnUpdate delegates to the virtual ChechCondition, which subclasses override
 * and which succeeds by default. The helpers let a condition switch the agent on or off or change
 * its speed as a side effect.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class BaseConditional : Conditional
    {
        protected Transform m_RoleTransform;
        protected BaseEnemy m_RoleBehave;
        /// <summary>
        /// Kept as a field so subclasses can set it inside ChechCondition and return it.
        /// </summary>
        protected TaskStatus m_State;
        private NavMeshAgent m_NavAgent;
        protected PathManager m_Pathmanager;

        public override void OnAwake()
        {
            m_RoleBehave = transform.GetComponent<BaseEnemy>();
            m_State = TaskStatus.Success;

            m_NavAgent = GetComponent<NavMeshAgent>();
            m_Pathmanager = GetComponent<PathManager>();
        }

        public override TaskStatus OnUpdate()
        {
            // Reset before each check, so a subclass that does not assign m_State still starts
            // from Success.
            m_State = TaskStatus.Success;

            m_State = ChechCondition();
            return m_State;
        }

        public virtual TaskStatus ChechCondition()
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
