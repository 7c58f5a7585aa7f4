/*
 * Behavior tree action that sets m_aiState to the skill_type of the skill named in m_curSkillId
 * and succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 根据skillID设置ai状态
    /// </summary>
    [TaskCategory("Enemy/zombie")]
    public class SetStateBySkillID : Action
    {
        private EnemyModel m_enemyModel;
        private SharedString m_curSkillId;//当前技能skillid

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override void OnStart()
        {
            m_curSkillId = Owner.GetVariable("m_curSkillId") as SharedString;
        }

        public override TaskStatus OnUpdate()
        {
            var state = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, "skill_type");

            // skill_type is read as a float and the cast truncates, so 2.0 gives state 2;
            // FlyPointInit resets this same variable to 0.
            Owner.SetVariableValue("m_aiState", (int)state);

            return TaskStatus.Success;
        }
    }
}
