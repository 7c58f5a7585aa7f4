/*
 * Conditional that succeeds only when the shared m_aiTime is exactly 0, the cleared value that
 * IsAiTimeOver and ResetKingData write.
 */
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsAiTimeZero : Conditional
    {
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            SharedFloat AiTime = Owner.GetVariable("m_aiTime") as SharedFloat;
            // Exact comparison, so any nonzero deadline, even one already past, fails.
            if (0 == AiTime.Value)
            {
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
