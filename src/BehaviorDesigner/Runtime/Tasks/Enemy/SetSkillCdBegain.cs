/*
 * Task that records when a skill's cooldown ends, as an absolute Time.time value in the tree's
 * m_skillCdTime dictionary keyed by m_skillId; although it derives from Conditional, it always
 * succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 设置冷却开始时间
    /// </summary>
    [TaskCategory("Enemy")]
    internal class SetSkillCdBegain : Conditional
    {
        [SerializeField]
        private string m_skillId;//技能id

        [SerializeField]
        private string m_param;//冷却时间参数

        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            SharedFloatDic skillCdDic = Owner.GetVariable("m_skillCdTime") as SharedFloatDic;
            float cd;
            bool ret = skillCdDic.Value.TryGetValue(m_skillId, out cd);

            float skill_cd = m_enemyModel.GetSkillFloatValue(m_skillId, m_param);

            // A missing key is added and an entry at or below 0 is overwritten, while a positive
            // entry is kept so a running cooldown is not restarted: at Time.time 12 with a
            // cooldown of 5 the stored value is 17.
            if (!ret)
            {
                skillCdDic.Value.Add(m_skillId, Time.time + skill_cd);
            }
            else if (ret && cd <= 0)
            {
                skillCdDic.Value[m_skillId] = Time.time + skill_cd;
            }

            return TaskStatus.Success;
        }
    }
}
