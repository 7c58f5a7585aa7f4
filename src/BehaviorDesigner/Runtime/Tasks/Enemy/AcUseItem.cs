/*
 * Behavior tree action that uses the item id reported by EnemyModel.GetItemValue. For 403 it sends
 * a heal event to each living enemy below full health within m_radius of this object and succeeds
 * only if at least one was sent; 402 succeeds with no effect here; any other id fails.
 * IsHaveLifeAdd and IsHaveRpg test for the same two ids.
 */
using BehaviorDesigner.Runtime.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 使用道具
    /// </summary>
    [TaskCategory("Enemy/Uav")]
    public class AcUseItem : Action
    {
        [SerializeField]
        float m_radius = 100;

        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            var itemID = m_enemyModel.GetItemValue();
            var status = TaskStatus.Failure;
            switch (itemID)
            {
                case 402:
                    status = TaskStatus.Success;
                    break;
                case 403:
                    //加血道具
                    if (!DoCure())
                    {
                        status = TaskStatus.Failure;
                    }
                    else
                    {
                        status = TaskStatus.Success;
                    }
                    break;
            }
            return status;
        }

        private bool AddHp(EnemyModel e)
        {
            bool ok = false;
            // Only enemies with HP above zero and below their maximum qualify; one at full HP
            // gives a ratio of 1 and is skipped.
            if (e.Enemy_CurrentHp > 0 && (e.Enemy_CurrentHp / e.enemy_HP < 1))
            {//当前未满血
                ok = true;
                // The heal amount is drawn from the caster's own ItemData damage range, not from
                // the healed enemy's.
                var heart = UnityEngine.Random.Range(m_enemyModel.ItemData.Item_damage_lower, m_enemyModel.ItemData.Item_damage_upper);
                vp_TargetEvent<float>.Send(e.gameObject, EventName.ADDENEMYHP, heart, vp_TargetEventOptions.DontRequireReceiver);
            }
            return ok;
        }

        private bool DoCure()
        {
            bool ok = false;

            Collider[] cols = Physics.OverlapSphere(transform.position, m_radius, 1 << Layers.Enemy);

            for (int i = 0; i < cols.Length; i++)
            {
                var e = cols[i].GetComponentInParent<EnemyModel>();
                // AddHp is evaluated before ok so every enemy in range is processed; with ok
                // first, the || would stop healing after the first success.
                ok = AddHp(e) || ok;
            }

            return ok;
        }
    }
}
