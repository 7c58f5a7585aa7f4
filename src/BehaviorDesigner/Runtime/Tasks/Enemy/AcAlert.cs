/*
 * Plays the enemy's alert reaction once per update through EnemyModel.PlayAlert and reports
 * Success straight away, without waiting for the reaction to end.
 */
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcAlert : Action
    {
        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus state = TaskStatus.Success;

            m_enemyModel.PlayAlert();

            return state;
        }
    }
}
