/*
 * Setup action for the KingShield boss. On start it gives the NavMeshAgent the model's speed and a
 * radius of 0.1. Each update fails until the model has loaded, then fills the boss health bar with
 * its HP and name, enables the animator and succeeds.
 */
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/KingShield")]
    class KingInit : Action
    {
        NavMeshAgent m_agent;

        EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_agent = GetComponent<NavMeshAgent>();
        }
        public override void OnStart()
        {
            // Runs on every start of the task, before Loaded is checked, so the speed is whatever
            // the model holds at that moment.
            m_agent.speed = m_enemyModel.Enemy_speed;
            m_agent.radius = 0.1f;
        }
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            if (m_enemyModel.Loaded)
            {
                
                BattleUIManager.Instance.BossUIMgr.KingBlood.Init(m_enemyModel.enemy_HP, m_enemyModel.enemy_name);
                m_enemyModel.Animator.enabled = true;
                ret = TaskStatus.Success;
            }
            else
            {
                ret = TaskStatus.Failure;
            }
            return ret;
        }
    }
}
