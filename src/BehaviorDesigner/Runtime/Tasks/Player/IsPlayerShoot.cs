/*
 * Mirrors the global m_IsPlayerShoot flag: Success when it is set, Failure when it is not. It is
 * an Action, but it works as a condition.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class IsPlayerShoot : Action
    {
        private TaskStatus m_State;

        public override TaskStatus OnUpdate()
        {
            if (PlayerDataManager.GetInstance().m_IsPlayerShoot)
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
