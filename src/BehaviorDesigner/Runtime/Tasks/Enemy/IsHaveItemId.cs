/*
 * Conditional task that succeeds when EnemyModel.GetItemValue returns any positive item id and
 * fails for zero or negative ids.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 是否有道具使用
    /// </summary>
    [TaskCategory("Enemy/Uav")]
    internal class IsHaveItemId : Conditional
    {
        [SerializeField]
        private string m_skillId;//技能id

        [SerializeField]
        private string m_param;//冷却时间参数

        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            // Failure is the default, so only a positive id, such as the 402 or 403 that AcUseItem
            // handles, changes the result.
            TaskStatus result = TaskStatus.Failure;
            //没有道具
            if (m_enemyModel.GetItemValue() > 0)
            {
                result = TaskStatus.Success;
            }
            return result;
        }
    }
}
