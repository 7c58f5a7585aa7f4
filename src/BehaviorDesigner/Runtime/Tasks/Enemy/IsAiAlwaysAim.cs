/*
 * Conditional that fails for enemies whose enemy_type is AIALWAYSAIM and succeeds for every other
 * type. The success branch is therefore the one for enemies that are not AIALWAYSAIM.
 */
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsAiAlwaysAim : Conditional
    {
        EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            // Cached once. The type itself is read fresh on each update.
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            if(m_enemyModel.enemy_type == (int)AIType.AIALWAYSAIM)
                ret = TaskStatus.Failure;
            else
                ret = TaskStatus.Success;
            return ret;
        }
    }
}
