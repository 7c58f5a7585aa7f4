/*
 * Points an enemy at a target Transform kept in the tree variable m_aimTarget. OnAwake caches the
 * enemy's parts and, only when a laser owner exists, the laser slot, the muzzle-flash holder and
 * the m_r_aim offset. OnStart fills the target once if it is empty. Each OnUpdate then turns the
 * body and, if present, the slot and flash toward it, and always returns Success.
 */
using System;
using UnityEngine;


using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcAimOther : Action
    {
        /// <summary>
        /// Shared with the tree as m_aimTarget, so a target set by this task is seen by other tasks
        /// and the reverse.
        /// </summary>
        private SharedTransform m_target;
        private Transform m_head;

        private Transform m_slot;
        private Transform m_flashOwer;

        private EnemyModel m_enemyModel;

        /// <summary>
        /// Sideways aim offset read from the tree; it is fetched only when a laser owner exists, so
        /// it is used only behind the m_slot check.
        /// </summary>
        private SharedFloat m_r_aim;

        public override void OnAwake()
        {
            m_enemyModel = transform.GetComponent<EnemyModel>();
            m_head = m_enemyModel.HitPoint.transform;
            if (m_enemyModel.LaserOwner)
            {
                m_slot = m_enemyModel.LaserOwner.transform;
                m_flashOwer = m_enemyModel.MuzzleFlashOwer.transform;
                m_r_aim = Owner.GetVariable("m_r_aim") as SharedFloat;
            }
            m_target = Owner.GetVariable("m_aimTarget") as SharedTransform;
        }

        public override void OnStart()
        {

            ScanForTarget();
        }

        public override TaskStatus OnUpdate()
        {
            TurnToTarget();

            return TaskStatus.Success;
        }

        private void ScanForTarget()
        {
            // Keeps an existing target; only an empty slot asks GameModeManager for one, with the
            // fixed argument 1, and writes the result back to the tree.
            if (m_target.Value == null)
            {
                m_target.Value = GameModeManager.Instance.GetEnemyTarget(1);
                Owner.SetVariableValue("m_aimTarget", m_target.Value);
            }
        }

        private void TurnToTarget()
        {
            if (m_target.Value != null)
            {
                // The look point is dropped by the head-to-root height gap, so the root faces a
                // point level with itself. Example: root y 0, head y 1.6, target y 1.6 gives a
                // look point at y 0.
                transform.LookAt(m_target.Value.position + Vector3.down * Mathf.Abs(m_head.position.y - transform.position.y));
                if (m_slot)
                {
                    // The slot aims at the target shifted along world left by m_r_aim, while the
                    // flash holder aims at the target itself.
                    m_slot.LookAt(m_target.Value.position + Vector3.left * m_r_aim.Value);
                    m_flashOwer.LookAt(m_target.Value.position);
                }
            }
        }
    }
}
