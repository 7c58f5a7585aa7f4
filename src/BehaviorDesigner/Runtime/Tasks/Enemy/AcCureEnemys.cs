/*
 * Heals damaged enemies near this one. A physics sphere of radius m_radius collects colliders on
 * the enemy layer. Each live enemy found below full health is sent an ADDENEMYHP event carrying a
 * random amount from this enemy's damage range. The task succeeds if at least one heal was sent
 * and fails otherwise.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcCureEnemys : Action
    {
        private EnemyModel m_enemyModel;
        /// <summary>
        /// Not read or written by any shown method.
        /// </summary>
        private bool m_cureOther;

        [SerializeField]
        private float m_radius = 100;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus state;

            if (DoCure())
            {
                state = TaskStatus.Success;
            }
            else
            {
                state = TaskStatus.Failure;
            }

            return state;
        }

        private bool AddHp(EnemyModel e)
        {
            bool isCure = false;

            if (e.Enemy_CurrentHp > 0)
            {
                // Health below full is detected as a current/max ratio under 1; dead enemies (0 or
                // less) are skipped above.
                if ((e.Enemy_CurrentHp / e.enemy_HP) < 1)
                {
                    isCure = true;
                    // The heal amount is drawn between this healer's Item_damage_lower and
                    // Item_damage_upper, not the target's values.
                    float hpAdd = Random.Range((float)m_enemyModel.ItemData.Item_damage_lower, (float)m_enemyModel.ItemData.Item_damage_upper);
                    vp_TargetEvent<float>.Send(e.gameObject, EventName.ADDENEMYHP, hpAdd, vp_TargetEventOptions.DontRequireReceiver);
                }
            }

            return isCure;
        }

        private bool DoCure()
        {
            bool isCure = false;
            // The sphere is centred on this enemy, so its own colliders can be included and it can
            // heal itself.
            Collider[] cols = Physics.OverlapSphere(transform.position, m_radius, 1 << Layers.Enemy);
            for (int i = 0; i < cols.Length; i++)
            {
                EnemyModel e = cols[i].GetComponentInParent<EnemyModel>();
                // AddHp is called first so that every collider is processed; written the other
                // way, short-circuiting would stop healing after the first success.
                isCure = AddHp(e) || isCure;
            }

            return isCure;
        }
    }
}
