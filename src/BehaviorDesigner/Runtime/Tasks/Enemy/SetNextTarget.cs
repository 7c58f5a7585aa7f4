/*
 * Behavior tree action that writes CoversManager's current cover position, with no offset, to the
 * tree's m_nextTarget and succeeds; the manager is looked up on every update.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 设置掩体下一个移动的位置
    /// </summary>
    [TaskCategory("Enemy/zombie")]
    public class SetNextTarget : Action
    {
        private CoversManager m_coversManager;
        public override void OnAwake()
        {
        }

        public override TaskStatus OnUpdate()
        {
            m_coversManager = CoversManager.Instance;
            var target = m_coversManager.getCurItem().targetPosition;
            Owner.SetVariableValue("m_nextTarget", target);
            return TaskStatus.Success;
        }
    }
}
