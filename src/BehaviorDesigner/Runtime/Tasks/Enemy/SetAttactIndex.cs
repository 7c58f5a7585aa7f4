/*
 * Behavior tree action that writes a random attack number to the tree's m_attactId, which
 * IsAttactIndex compares against, and succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 随机设置攻击序号
    /// </summary>
    [TaskCategory("Enemy/zombie")]
    public class SetAttactIndex : Action
    {
        private int m_index;

        public override void OnAwake()
        {
        }

        public override TaskStatus OnUpdate()
        {
            // Integer Random.Range excludes 3, so the value is 1 or 2.
            m_index = UnityEngine.Random.Range(1, 3);
            Owner.SetVariableValue("m_attactId", m_index);

            return TaskStatus.Success;
        }
    }
}
