/*
 * Conditional for a deadline stored in the shared m_aiTime. Once Time.time passes it, the task
 * resets m_aiTime to 0 and succeeds; until then it fails.
 */
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsAiTimeOver : Conditional
    {
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            SharedFloat AiTime = Owner.GetVariable("m_aiTime") as SharedFloat;
            if (Time.time > AiTime.Value)
            {
                // A stored 0 is always in the past, so while m_aiTime stays 0 this task succeeds
                // on every update.
                Owner.SetVariableValue("m_aiTime", 0f);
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
