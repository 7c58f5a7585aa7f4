/*
 * Succeeds once the role reports death. It then disables the NavMeshAgent so the body stops moving
 * and clears m_IsDead; otherwise it fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class IsRoleDead : BaseConditional
    {
        public override TaskStatus ChechCondition()
        {
            if (m_RoleBehave.GetIsDead())
            {
                m_State = TaskStatus.Success;
                SetNavAgendEnable(false);
                m_RoleBehave.m_IsDead = false;
            }
            else
            {
                m_State = TaskStatus.Failure;
            }

            return m_State;
        }

    }
}
