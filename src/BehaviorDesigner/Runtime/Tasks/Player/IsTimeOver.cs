/*
 * Succeeds when the tree's m_TimeCount is 0 or less, and then sets it to 2. A positive value makes
 * the check fail.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class IsTimeOver : BaseConditional
    {
        public override TaskStatus ChechCondition()
        {
            SharedFloat timecount = Owner.GetVariable("m_TimeCount") as SharedFloat;

            if (timecount.Value <= 0)
            {
                m_State = TaskStatus.Success;
                Owner.SetVariableValue("m_TimeCount", 2.00f);

             }
            else
            {
                m_State = TaskStatus.Failure;
            }

            return m_State;
        }
    }
}
