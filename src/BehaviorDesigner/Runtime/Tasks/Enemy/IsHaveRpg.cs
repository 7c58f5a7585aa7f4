/*
 * Conditional task that succeeds only when the enemy's item id is 402 and fails otherwise;
 * AcUseItem reports Success for this id without any effect of its own.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 是否配置导弹
    /// </summary>
    [TaskCategory("Enemy/Uav")]
    internal class IsHaveRpg : Conditional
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

            // An id of 403 fails here even though IsHaveItemId accepts it.
            if (m_enemyModel.GetItemValue() == 402)
            {
                result = TaskStatus.Success;
            }

            return result;
        }
    }
}
