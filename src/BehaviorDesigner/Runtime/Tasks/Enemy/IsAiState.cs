/*
 * Conditional that succeeds when the shared m_aiState integer equals the inspector value m_status.
 * DelayKill writes SURRENDER and ResetKingData writes 0 to the same variable.
 */
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine.AI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
    public class IsAiState : Conditional
    {
        private TaskStatus ret;
        private SharedInt AiState;
        [SerializeField]
        private int m_status;
        public override TaskStatus OnUpdate()
        {
            // Fetched anew on each update rather than cached at start.
            AiState = Owner.GetVariable("m_aiState") as SharedInt;
            if (AiState.Value == m_status)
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
