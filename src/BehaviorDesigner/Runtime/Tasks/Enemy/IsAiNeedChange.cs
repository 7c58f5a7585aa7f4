/*
 * Conditional that succeeds while the shared m_currentBulletCount is below the weapon's
 * Weapon_magazine_size. It fails when the count reaches or exceeds it.
 */
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsAiNeedChange : Conditional
    {
        EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            SharedInt bulletCount = Owner.GetVariable("m_currentBulletCount") as SharedInt;
            // With a magazine of 30, a count of 29 succeeds and 30 fails. A count of 0 also
            // succeeds.
            if (bulletCount.Value < m_enemyModel.WeaponData.Weapon_magazine_size)
                ret = TaskStatus.Success;
            else
                ret = TaskStatus.Failure;
            return ret;
        }
    }
}
