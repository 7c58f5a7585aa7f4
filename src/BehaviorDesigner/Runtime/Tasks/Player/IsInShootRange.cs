/*
 * Succeeds while the role is closer than 1.5 to its target, as measured by BaseEnemy.GetTargetDis,
 * and fails otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class IsInShootRange : BaseConditional
    {
        public override TaskStatus ChechCondition()
        {
            if (m_RoleBehave.GetTargetDis() < 1.5f)
            {
                m_State = TaskStatus.Success;
            }
            else
            {
                m_State = TaskStatus.Failure;
            }

            return m_State;
        }
    }
}
