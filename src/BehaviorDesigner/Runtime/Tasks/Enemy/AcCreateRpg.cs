/*
 * Prepares an enemy's RPG launcher according to the enemy's numeric type. Types 6 and 16 bind the
 * launcher to the model's right hand. Type 14 binds it to a child found by name, resets the
 * launcher and projectile positions, and sets a flight speed taken from the current skill. Any
 * other type does nothing, and the task always returns Success.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using System;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcCreateRpg : Action
    {
        private EnemyModel m_enemyModel;

        private RPGGun m_RPGGun;

        #region Cowboy变量

        /// <summary>
        /// Hand used for types 6 and 16; taken from EnemyModel.Rhand in OnAwake.
        /// </summary>
        private Transform m_RightHand;
        /// <summary>
        /// Hand used for type 14; it is null when no descendant is named m_hangName, and type 14
        /// then needs it.
        /// </summary>
        private Transform m_CowBoyRHand;

        #endregion

        /// <summary>
        /// Name of the skill parameter that supplies the type-14 projectile speed.
        /// </summary>
        [SerializeField]
        private string m_param = "param_5";
        /// <summary>
        /// Child name searched for under this transform to find the type-14 hand.
        /// </summary>
        [SerializeField]
        private string m_hangName = "rocketfirepoint";

        public override void OnAwake()
        {
            m_enemyModel = base.GetComponent<EnemyModel>();
            m_RightHand = m_enemyModel.Rhand.transform;
            m_CowBoyRHand = GetHangPoint(transform);
            
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus state = TaskStatus.Success;

            if (m_enemyModel.enemy_type == 6)
            {
                m_RPGGun = m_enemyModel.RpgGun;
                m_RPGGun.initRPG(m_RightHand.gameObject, DamageInfo.DamageType.EnemyExplosion, m_enemyModel.ItemData);
            }
            else if (m_enemyModel.enemy_type == 16)
            {
                m_RPGGun = m_enemyModel.RpgGun;
                m_RPGGun.initRPG(m_RightHand.gameObject, DamageInfo.DamageType.EnemyExplosion, m_enemyModel.ItemData);
            }
            else if (m_enemyModel.enemy_type == 14)
            {
                // The skill id comes from the tree's m_curSkillId, so that variable must be set
                // before this task runs for type 14.
                SharedString skillId = Owner.GetVariable("m_curSkillId") as SharedString;
                float speed = m_enemyModel.GetSkillFloatValue(skillId.Value, m_param);
                m_RPGGun = m_enemyModel.RpgGun;
                m_RPGGun.initRPG(m_CowBoyRHand.gameObject, DamageInfo.DamageType.EnemyExplosion, m_enemyModel.ItemData);
                // Resets both positions before the speed is applied, so each creation starts from
                // the hang point.
                m_RPGGun.ResetRPGGunPos();
                m_RPGGun.ResetProjectPos();
                m_RPGGun.SetflySpeed(speed);
            }

            return state;
        }

        /// <summary>
        /// Depth-first search that returns the first descendant whose name matches exactly,
        /// checking each child before that child's own subtree. The root itself is never tested,
        /// and it returns null when nothing matches.
        /// </summary>
        private Transform GetHangPoint(Transform root)
        {
            int childCount = root.childCount;
            for (int i = 0; i < childCount; i++)
            {
                Transform child = root.GetChild(i);
                if (string.Equals(m_hangName, child.name))
                {
                    return child;
                }
                Transform tmpChild = GetHangPoint(child);
                if (tmpChild != null)
                {
                    return tmpChild;
                }
            }
            return null;
        }
    }
}
