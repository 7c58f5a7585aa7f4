/*
 * Conditional that reads a threshold from the current skill's column named by m_param. It fails
 * when the active enemy count minus one is at or below that threshold, and succeeds otherwise.
 */
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    class IsShieldOk : Conditional
    {
        [SerializeField]
        private string m_param;

        EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }


        public override TaskStatus OnUpdate()
        {
            TaskStatus ret = TaskStatus.Success;
            SharedString m_curSkillId = Owner.GetVariable("m_curSkillId") as SharedString;
            string skillId = m_curSkillId.Value;        
            // The count is reduced by one before comparing. With 4 active and a threshold of 2, 3
            // > 2 succeeds; with 3 active, 2 <= 2 fails.
            if(EnemyBornManager.Instance.GetAvtiveEnemyCount() - 1 <= m_enemyModel.GetSkillFloatValue(skillId, m_param))
            {
                ret = TaskStatus.Failure;
            }

            return ret;
        }

    }

}
