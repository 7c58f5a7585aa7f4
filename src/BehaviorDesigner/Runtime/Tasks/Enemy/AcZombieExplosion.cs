/*
 * Behavior tree action that makes an enemy blow itself up, with all the work done in OnStart. It
 * spawns a bomb object at the enemy, searches skill_1 to skill_3 of this enemy's AI entry for the
 * first skill whose skill_type is 13, and if one is found sends that skill's range and damage to
 * the bomb and calls SelfDead and Disappear on the enemy. OnUpdate only reports Success.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 行为：自爆
    /// </summary>
    [TaskCategory("Enemy/ZombieBomb")]
    public class AcZombieExplosion : Action
    {
        private GameObject m_ZombieBomb;
        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override void OnStart()
        {
            // The bomb object is created before the skill search, so it exists even when no
            // matching skill is found.
            m_ZombieBomb = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMYZOMBIEBOMB, m_enemyModel.transform.position, Quaternion.identity);

            ItemUseData ud = new ItemUseData();
            

            for (int i = 1; i <= 3; i++)
            {
                ud.Item_ID = enemyAI.Instance().getById(m_enemyModel.enemyAI_ID, "skill_" + i);

                var skill_type = boss_skill.Instance().getIntById(ud.Item_ID, "skill_type");
                if (skill_type == 13)
                {
                    break;
                }
                else
                {
                    // Each non-matching slot resets the id to "-1", so after the loop it holds the
                    // first matching slot's id or "-1": slot types 5, 13, 7 leave slot 2's id.
                    ud.Item_ID = "-1";
                }
            }

            if (int.Parse(ud.Item_ID) > 0)
            {
                ud.Shot_gap = m_enemyModel.GetSkillFloatValue(ud.Item_ID, "param_5");
                ud.Shot_time = m_enemyModel.GetSkillFloatValue(ud.Item_ID, "param_4");
                ud.Item_range = m_enemyModel.GetSkillFloatValue(ud.Item_ID, "param_1");
                ud.Item_damage_lower = m_enemyModel.GetSkillFloatValue(ud.Item_ID, "param_2");
                // Both bounds are equal, so the explosion deals a fixed damage of param_2.
                ud.Item_damage_upper = ud.Item_damage_lower;
                ud.Item_type = 10;

                vp_TargetEvent<Vector3, DamageInfo.DamageType, ItemUseData>.Send(m_ZombieBomb.gameObject,
                        EventName.ZOMBIEEXPLOSION_CREATE, m_ZombieBomb.transform.position,
                        DamageInfo.DamageType.ZombieExplosion, ud, vp_TargetEventOptions.DontRequireReceiver);

                m_enemyModel.SelfDead();
                m_enemyModel.Disappear();

                // With Loaded false, SetAiBlindageAllTarget fails instead of building attack
                // points for this enemy.
                m_enemyModel.Loaded = false;
            }
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
