/*
 * Checks arrival at the tree's m_nextTarget. On arrival it disables the NavMeshAgent, clears
 * m_IsArrived and succeeds; otherwise it fails.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class IsRoleArrived : BaseConditional
    {

        /// <summary>
        /// Overrides OnUpdate directly, so ChechCondition is bypassed and m_State is not reset
        /// first.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            SharedVector3 temptarget = Owner.GetVariable("m_nextTarget") as SharedVector3;

            if (m_RoleBehave.CheckIsArrived(temptarget.Value))
            {
                m_State = TaskStatus.Success;
                SetNavAgendEnable(false);
                m_RoleBehave.m_IsArrived = false;
            }
            else
            {
                m_State = TaskStatus.Failure;
            }

            return m_State;
        }
    }
}
