/*
 * Behavior tree action that refills m_currentBulletCount to the magazine size of the enemy's
 * weapon and succeeds; FlyPointInit does the same in its OnStart.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 设置武器参数
    /// </summary>
    [TaskCategory("Enemy")]
    internal class SetWeaponProperty : Action
    {
        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            // The cast drops any fraction of the magazine size.
            Owner.SetVariableValue("m_currentBulletCount", (int)m_enemyModel.WeaponData.Weapon_magazine_size);
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
        }
    }
}
