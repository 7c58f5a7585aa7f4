/*
 * Conditional that looks up the skill_type column of the skill named in the shared m_curSkillId.
 * It succeeds when that value equals the inspector value m_skillType.
 */
using BehaviorDesigner;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    class IsCurSkillIdType : Conditional
    {
        [SerializeField]
        private float m_skillType;
        SharedString m_curSkillId;

        private EnemyModel m_enemyModel;

        public override void OnStart()
        {
            // The SharedString reference is cached on start, and its Value is read on each update.
            m_curSkillId = Owner.GetVariable("m_curSkillId") as SharedString;
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            // Exact float equality, so skill_type must match m_skillType exactly.
            if (m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, "skill_type") == m_skillType)
            {
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
    }
}
