/*
 * KingShield action that moves the boss in a straight line to the blindage point named by its
 * first attack position, speeding up as it goes. OnStart resets the speed, picks the target,
 * stores it in the shared m_target and measures the distance. OnUpdate subtracts each frame's
 * travel from that distance and returns Running until no more than 0.1 is left. It then snaps the
 * boss onto the target with a sound and dust effect.
 */
using UnityEngine;
using DG.Tweening;
using Nightmare.Effect;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/KingShield")]
    class MoveToTarget : Action
    {
        [SerializeField]
        private float m_speed;

        [SerializeField]
        private float m_aspeed;

        private Vector3 m_target;

        private EnemyModel m_enemy;

        private EffectOnBoss m_effect;

        private Vector3 m_dir;

        private float m_s;

        private bool ret;

        private float m_startSpeed;

        /// <summary>
        /// m_startSpeed keeps the inspector speed, because OnUpdate raises m_speed as the move
        /// accelerates.
        /// </summary>
        public override void OnAwake()
        {
            ret = false;
            m_startSpeed = m_speed;
        }

        public override void OnStart()
        {
            m_enemy = GetComponent<EnemyModel>();
            m_effect = GetComponent<EffectOnBoss>();
            m_speed = m_startSpeed;
            ret = false;
            // If the model is not loaded, the target, direction and remaining distance keep their
            // earlier values.
            if (m_enemy.Loaded)
            {
                // Finds the child named "blindage_" plus the first attack_pos entry under the
                // spawner's Blindage transform.
                Transform main = EnemyBornManager.Instance.Blindage.Find("blindage_" + m_enemy.attack_pos[0]);
                m_target = main.transform.position;
                Owner.SetVariableValue("m_target", m_target);
                m_dir = (m_target - transform.position).normalized;

                m_s = Vector3.Distance(transform.position, m_target);
            }
        }

        public override TaskStatus OnUpdate()
        {
            // Distance this frame is s = v·t + ½·a·t². With speed 10, acceleration 20 and a 0.02 s
            // frame, 0.2 + 0.004 = 0.204 units.
            float s = m_speed * Time.deltaTime + 0.5f * m_aspeed * Time.deltaTime * Time.deltaTime;

            m_s -= s;
            // On the frame the remaining distance falls to 0.1 or less, the boss is not moved. The
            // snap in the landing branch closes the gap.
            if (m_s > 0.1f)
            {
                string ANIM = "Base Layer.jump2";
                if (!IsPlayAnimation(ANIM))
                {
                    m_enemy.Animator.CrossFade(ANIM, 0.1f);
                }
                // Speed rises after the step is computed, so the next frame uses the higher value.
                m_speed += m_aspeed * Time.deltaTime;
                // m_dir is a world direction, so it is applied in world space.
                transform.Translate(m_dir * s, Space.World);
                return TaskStatus.Running;
            }
            else
            {
                // ret is reset in OnStart, so the landing sound and dust play once for each
                // run of this task.
                if (!ret)
                {
                    AudioMusicManager.PlayEffectByID("BOSS_dw_pound", m_enemy.Audio);
                    m_effect.PlayEffect("dust", 2f);
                    transform.position = m_target;
                    ret = true;
                }

                return TaskStatus.Success;
            }
        }

        private bool IsPlayAnimation(string name)
        {
            AnimatorStateInfo currentState = m_enemy.Animator.GetCurrentAnimatorStateInfo(0);
            int curStateNmaeHash = Animator.StringToHash(name);
            if (currentState.nameHash == curStateNmaeHash)
            {
                return true;
            }
            return false;
        }
    }
}
