/*
 * Behavior tree action that picks a random attack point belonging to the cover named by
 * m_nextTargetIndex and writes it to the tree's m_nextTarget for the movement task.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 设置下一个移动目标点
    /// </summary>
    [TaskCategory("Enemy/zombie")]
    public class SetMoveNextTarget : Action
    {
        private SharedInt m_blindCount = 0;

        private SharedVec3List m_allBlindageTarget;

        private Vector3 m_nextTarget;

        private SharedInt m_nextTargetIndex;

        public override void OnAwake()
        {
            m_allBlindageTarget = Owner.GetVariable("m_allBlindageTarget") as SharedVec3List;
            m_nextTargetIndex = Owner.GetVariable("m_nextTargetIndex") as SharedInt;

            m_blindCount = Owner.GetVariable("m_blindCount") as SharedInt;
        }

        public override TaskStatus OnUpdate()
        {
            GetNextTarget();

            return TaskStatus.Success;
        }

        private void GetNextTarget()
        {
            var mIndex = UnityEngine.Random.Range(0, m_blindCount.Value);
            // The list holds m_blindCount points per cover in cover order, so with 10 points,
            // cover 2 and a draw of 7 select index 2*10+7 = 27.
            var index = m_nextTargetIndex.Value * m_blindCount.Value + mIndex;

            m_nextTarget = m_allBlindageTarget.Value[index];
            Owner.SetVariableValue("m_nextTarget", m_nextTarget);
        }
    }
}
