/*
 * Conditional that compares the tree's shared m_aiRandom float with a threshold from the enemy's
 * AI data. The threshold's key is held in the inspector field of the same name. The task succeeds
 * when the shared value is lower.
 */
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine.AI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsAiRandom : Conditional
    {
        [SerializeField]
        private string m_aiRandom;
        EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            SharedFloat ai_random = Owner.GetVariable("m_aiRandom") as SharedFloat;
            TaskStatus ret;
            // Strictly less than: with a threshold of 0.3, a shared value of 0.29 succeeds and 0.3
            // fails.
            float random_value = m_enemyModel.GetAiFloatValue(m_aiRandom);
            if (ai_random.Value < random_value)
                ret = TaskStatus.Success;
            else
                ret = TaskStatus.Failure;
            return ret;
        }
    }
}
