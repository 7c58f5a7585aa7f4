/*
 * Conditional task that succeeds only when the enemy's item id is 403, the id for which AcUseItem
 * sends heals to nearby wounded enemies, and fails for any other id.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 是否携带回血道具
    /// </summary>
    [TaskCategory("Enemy/Uav")]
    internal class IsHaveLifeAdd : Conditional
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
            TaskStatus result = TaskStatus.Failure;

            // Any other id, including 402, leaves the default Failure.
            if (m_enemyModel.GetItemValue() == 403)
            {
                result = TaskStatus.Success;
            }

            return result;
        }
    }
}
