/*
 * Same deadline check as IsAiTimeOver but for the shared m_aniTime. Once Time.time passes the
 * stored time, the value is reset to 0 and the task succeeds; otherwise it fails.
 */
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsAniTimeOver : Conditional
    {
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            SharedFloat AiTime = Owner.GetVariable("m_aniTime") as SharedFloat;
            if (Time.time > AiTime.Value)
            {
                // Once reset to 0 the deadline is always past, so later updates keep succeeding
                // until a new time is stored.
                Owner.SetVariableValue("m_aniTime", 0f);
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
