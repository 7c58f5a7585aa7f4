/*
 * Cooldown check on the shared m_cdTime. It succeeds and resets the value to 0 once Time.time has
 * passed it, and fails while the cooldown is still running.
 */
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsCdTimeOver : Conditional
    {
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            SharedFloat cdTime = Owner.GetVariable("m_cdTime") as SharedFloat;
            if (Time.time > cdTime.Value)
            {
                // With the value at 0 the deadline is always past, so the task keeps succeeding
                // until a new end time is written.
                Owner.SetVariableValue("m_cdTime", 0f);
                ret = TaskStatus.Success;
            }
            else
            {
                ret = TaskStatus.Failure;
            }
            return ret;
        }
    }

}
