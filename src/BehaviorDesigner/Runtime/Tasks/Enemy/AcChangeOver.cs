/*
 * Refills the tree's m_currentBulletCount to the weapon's magazine size and returns Success. It is
 * the counterpart to the per-shot decrement.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcChangeOver : Action
    {
        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = base.GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            // The float-to-int cast truncates, so a size of 30.9 would refill to 30.
            Owner.SetVariableValue("m_currentBulletCount", (int)(float)(float)m_enemyModel.WeaponData.Weapon_magazine_size);
            return TaskStatus.Success;
        }
    }
}
