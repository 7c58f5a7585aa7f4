/*
 * Points an enemy at a world position held in the tree variable m_rpg_target. OnAwake caches the
 * body parts, plus the laser slot, flash holder and m_r_aim only when a laser owner exists. Every
 * OnUpdate re-reads the position and turns toward it, and always returns Success. A zero vector
 * stands for "no target" and leaves every rotation unchanged.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using System;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcAimRpgTarget : Action {

        /// <summary>
        /// Copied from the tree on each update, so changes to m_rpg_target are picked up on the
        /// very next tick.
        /// </summary>
        private Vector3 m_target;
        private Transform m_head;

        private Transform m_slot;
        private Transform m_flashOwer;

        private EnemyModel m_enemyModel;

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
        }

   
        public override TaskStatus OnUpdate()
        {
            ScanForTarget();

            TurnToTarget();

            return TaskStatus.Success;
        }

        private void ScanForTarget()
        {
            // Reads the variable freshly every tick instead of caching the SharedVector3 in
            // OnAwake.
            m_target = (Owner.GetVariable("m_rpg_target") as SharedVector3).Value;
        }

        private void TurnToTarget()
        {
            // A target at exactly the world origin is treated the same as no target and is not
            // aimed at.
            if (m_target != Vector3.zero)
            {
                // Lowers the look point by the head-to-root height gap so the root stays level;
                // with the head 1.6 above the root, a target at y 2 becomes a look point at y 0.4.
                transform.LookAt(m_target + Vector3.down * Mathf.Abs(m_head.position.y - transform.position.y));
                if (m_slot)
                {
                    m_slot.LookAt(m_target + Vector3.left * m_r_aim.Value);
                    m_flashOwer.LookAt(m_target);
                }
            }
        }
    }
}
