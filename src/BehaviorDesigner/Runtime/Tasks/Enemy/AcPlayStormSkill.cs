/*
 * Behavior tree action that spawns a storm for the enemy's current skill. OnStart caches the
 * EnemyModel and the tree's m_curSkillId variable, and OnUpdate uses that id to read the storm's
 * numbers from the model and hand them to the spawned StormSkill. It finishes in one tick: Success
 * once the storm exists, or Failure with nothing spawned when GameModeManager returns no enemy
 * target.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 行为：播放风暴技能
    /// </summary>
    [TaskCategory("Enemy/zombie")]
    public class AcPlayStormSkill : Action
    {
        private EnemyModel m_enemyModel;
        private SharedString m_curSkillId;//当前技能skillid

        public override void OnStart()
        {
            m_enemyModel = GetComponent<EnemyModel>();


            m_curSkillId = Owner.GetVariable("m_curSkillId") as SharedString;

        }

        public override TaskStatus OnUpdate()
        {
            // The target only gates the spawn; its position is not used, since the storm is placed
            // at the enemy's own HitPoint.
            var target = GameModeManager.Instance.GetEnemyTarget(3);

            if (target != null)
            {
                var stormObj = ResoucesLoading.Instance.Instantiate("Storm");
                var stormSkill = stormObj.GetComponent<StormSkill>();
                // The storm spawns at HitPoint; params 2 to 6 of the current skill are its range,
                // damage, delay before the warning, damage duration and warning time.
                stormObj.transform.position = m_enemyModel.HitPoint.transform.position;

                var dis = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, "param_2");
                var hurt = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, "param_3");
                var cd = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, "param_4");
                var last = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, "param_5");
                var time = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, "param_6");

                // InitSkill takes the values in a different order than they are read: param_4,
                // param_6, param_5, param_2, then param_3.
                stormSkill.InitSkill(cd, time, last, dis, hurt, m_enemyModel);

                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
    }
}
