/*
 * Fires one shot for the enemy and lowers the shared remaining-bullet count m_currentBulletCount.
 * The shot effect index grows as the magazine empties, and the task succeeds every time.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcAttackOther : Action
    {
        private SharedInt m_currentBulletCount;

        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_currentBulletCount = Owner.GetVariable("m_currentBulletCount") as SharedInt;
        }

        public override TaskStatus OnUpdate()
        {
            DoAttack();
            return TaskStatus.Success;
        }

        private void DoAttack()
        {
            // Effect index is magazine size minus bullets left. Example: with a size of 30 and 30
            // left the index is 0; with 28 left it is 2.
            m_enemyModel.Shooter.ShowEffect((int)(float)m_enemyModel.WeaponData.Weapon_magazine_size - m_currentBulletCount.Value);
            m_enemyModel.Attack();

            // 计数减一
            Owner.SetVariableValue("m_currentBulletCount", m_currentBulletCount.Value);
            m_currentBulletCount.Value--;
        }
    }
}
