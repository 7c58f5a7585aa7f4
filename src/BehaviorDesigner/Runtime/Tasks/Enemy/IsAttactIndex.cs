/*
 * Conditional task that succeeds when the tree's m_attactId equals the configured m_index and
 * fails otherwise.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 是否为指定的攻击序号
    /// </summary>
    [TaskCategory("Enemy/jiangshi")]
    public class IsAttactIndex : Conditional
    {
        /// <summary>
        /// SetAttactIndex only writes 1 or 2, so with the default 0 this check fails against its
        /// output.
        /// </summary>
        [SerializeField]
        private int m_index = 0;

        private SharedInt m_attactId;

        public override TaskStatus OnUpdate()
        {
            m_attactId = Owner.GetVariable("m_attactId") as SharedInt;

            if (m_index == m_attactId.Value)
            {
                return TaskStatus.Success;
            }
            else {
                return TaskStatus.Failure;
            }

        }
    }
}
