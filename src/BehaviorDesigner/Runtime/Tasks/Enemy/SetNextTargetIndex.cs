/*
 * Behavior tree action that records CoversManager's current cover index in m_nextTargetIndex, the
 * value SetMoveNextTarget and IsCanAttack later read, and succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 设置下一个掩体序号
    /// </summary>
    [TaskCategory("Enemy/zombie")]
    public class SetNextTargetIndex : Action
    {
        public override void OnAwake()
        {
        }

        public override TaskStatus OnUpdate()
        {
            var manager = CoversManager.Instance;

            Owner.SetVariableValue("m_nextTargetIndex", manager.curIndex);

            return TaskStatus.Success;
        }
    }
}
