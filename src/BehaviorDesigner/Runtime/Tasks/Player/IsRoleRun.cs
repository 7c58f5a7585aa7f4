/*
 * Succeeds while the role is farther than 1.5 from its target and fails otherwise. It uses
 * RoleBehave rather than BaseEnemy.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class IsRoleRun : Conditional {

        private RoleBehave m_roleBehave;

        public override void OnAwake()
        {
            m_roleBehave = GetComponent<RoleBehave>();
        }
        public override TaskStatus OnUpdate()
        {
            TaskStatus state;

            // At exactly 1.5 this fails, and the shoot-range check with the strict "< 1.5" fails
            // as well.
            if (m_roleBehave.GetTargetDis() > 1.5f)
            {
                state = TaskStatus.Success;
            }
            else
            {
                state = TaskStatus.Failure;
            }

            return state;

        }
    }
}
