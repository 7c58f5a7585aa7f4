/*
 * Conditional that succeeds when the tree's shared m_ActType integer equals the AIActType chosen
 * in the inspector, and fails otherwise.
 */
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsActStete : Conditional
    {
        [SerializeField]
        private GameDefine.AIActType m_ActStatus;

        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            // The enum is compared through its int value, so m_ActType must hold the integer form
            // of AIActType.
            SharedInt ActStatus = Owner.GetVariable("m_ActType") as SharedInt;
            if (ActStatus.Value == (int)m_ActStatus)
                ret = TaskStatus.Success;
            else
                ret = TaskStatus.Failure;
            return ret;
        }		
    }
}
