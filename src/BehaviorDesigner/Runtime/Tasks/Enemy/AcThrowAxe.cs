/*
 * Behavior tree action that plays the attack animation and, when the shared m_target vector is
 * set, spawns an axe at the right hand and launches it at that point. OnAwake caches the model,
 * its animator and the hand transform. Each OnUpdate reads m_target and then attacks. It returns
 * Success whether or not an axe was thrown.
 */
using Games.GlobeDefine;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/KingShield")]
    class AcThrowAxe : Action
    {
        Animator m_animator;

        /// <summary>
        /// Copied from the shared m_target variable on every update. Vector3.zero means there is no
        /// target.
        /// </summary>
        private Vector3 m_target;

        private EnemyModel m_enemyModel;

        Transform m_rhand;


        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
            m_rhand = m_enemyModel.Rhand.transform;
        }
        public override TaskStatus OnUpdate()
        {
            ScanForTarget();
            DoAttack();
            return TaskStatus.Success;
        }

        private void ScanForTarget()
        {
            // Read from the tree on each update rather than cached, so a target written by another
            // task since the last run is picked up.
            SharedVector3 tar = Owner.GetVariable("m_target") as SharedVector3;
            m_target = tar.Value;
        }

        private void DoAttack()
        {
            // The attack animation starts even when no axe is thrown.
            m_animator.CrossFade("Base Layer.atk", .1f);

            // Vector3.zero is the no-target marker. SetAxeEnd and ResetKingData write it back to
            // clear the target.
            if (m_target != Vector3.zero)
            {
                SharedString m_curSkillId = Owner.GetVariable("m_curSkillId") as SharedString;
                string skillId = m_curSkillId.Value;

                // Skill table columns: param_6 is speed; ThrowAxe takes param_5 as the hit radius,
                // param_4 as the damage and the distance over the speed as the flight time.
                float bullet_speed = m_enemyModel.GetSkillFloatValue(skillId, "param_6");
                float bullet_height = m_enemyModel.GetSkillFloatValue(skillId, "param_5");
                float rot_z = m_enemyModel.GetSkillFloatValue(skillId, "param_4");
                // The axe is spawned at the hand with no rotation, then turned to face the same
                // way as the enemy.
                GameObject axe = ResoucesLoading.Instance.Instantiate(ResoucesLoading.AXE_KINGSHIELD_BOSS, m_rhand.position, Quaternion.Euler(0, 0, 0));
                axe.transform.forward = transform.forward;
                AxeControl axeControl = axe.GetComponent<AxeControl>();
                // Adds an AxeControl when the spawned prefab has none, so ThrowAxe always has a
                // component to call.
                if (axeControl == null)
                {
                    axeControl = axe.AddComponent<AxeControl>();
                }
                // The last argument is distance over speed. A target 12 units away with param_6 at
                // 6 gives 2.
                axeControl.ThrowAxe(m_target, bullet_height, rot_z, Vector3.Distance(transform.position, m_target) / bullet_speed);
            }

        }

    }

}
