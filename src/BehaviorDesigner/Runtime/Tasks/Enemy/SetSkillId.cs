/*
 * Behavior tree action that reads the enemy's skill_1 to skill_N fields, N being m_skillNum, keeps
 * the ids that parse to a positive number and stores the new list in m_lskillIds; with m_skillNum
 * 0 the list is empty.
 */
using BehaviorDesigner.Runtime.Tasks;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 设置AI当前存在的技能
    /// </summary>
    [TaskCategory("Enemy")]
    internal class SetSkillId : Action
    {
        [SerializeField]
        private int m_skillNum;//技能数量

        private EnemyModel m_enemyModel;

        public override void OnStart()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            List<string> ids = new List<string>();
            for (int i = 1; i <= m_skillNum; i++)
            {
                var field = "skill_" + i.ToString();
                // Ids of zero or below are skipped: values "1001", "0", "1003" give a list of
                // "1001" and "1003".
                var id = m_enemyModel.GetAiStrValue(field);
                //判断技能是否开启
                if (float.Parse(id) > 0)
                {
                    ids.Add(id);
                }
            };
            Owner.SetVariableValue("m_lskillIds", ids);

            return TaskStatus.Success;
        }
    }
}
