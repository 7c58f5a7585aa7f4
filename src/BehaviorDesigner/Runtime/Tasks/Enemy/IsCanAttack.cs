/*
 * Conditional task that succeeds while the cover index saved by SetNextTargetIndex still equals
 * CoversManager's current index, and fails once the manager has moved on.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 判定是否可以攻击
    /// </summary>
    [TaskCategory("Enemy/jiangshi")]
    public class IsCanAttack : Conditional
    {
        private SharedInt m_nextTargetIndex;

        public override TaskStatus OnUpdate()
        {
            var manager = CoversManager.Instance;

            // The variable is fetched on each update, so a new value written by SetNextTargetIndex
            // is seen at once.
            m_nextTargetIndex = Owner.GetVariable("m_nextTargetIndex") as SharedInt;
            if (m_nextTargetIndex.Value == manager.curIndex)
            {
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
    }
}
