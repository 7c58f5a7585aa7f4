/*
 * Action that plays a named effect in one of two ways. Normally it plays on the boss through its
 * EffectOnBoss component. When m_bWorld is set, it plays as a free-standing effect at the boss's
 * position after m_delayPlay seconds. The task returns Success immediately in both cases.
 */
using UnityEngine;
using DG.Tweening;
using Nightmare.Effect;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/KingShield")]
    class PlayEffect : Action
    {
        [SerializeField]
        private string m_effectName;
        [SerializeField]
        private float m_destroy;
        [SerializeField]
        private bool m_bWorld;

        private EffectOnBoss m_king;

        [SerializeField]
        private float m_delayPlay;

        public override void OnStart()
        {
            m_king = GetComponent<EffectOnBoss>();
        }

        public override TaskStatus OnUpdate()
        {
            if (m_bWorld)
            {
                // The delay applies only to the world case. The position and facing are read when
                // the timer fires, not when the task runs.
                TimerUtil.In(m_delayPlay, Play);
            }
            else
            {
                m_king.PlayEffect(m_effectName, m_destroy);
            }

            return TaskStatus.Success;
        }

        private void Play()
        {
            Vector3 angles = transform.eulerAngles;
            // Drops the x rotation so the world effect keeps the boss's heading without its pitch.
            Quaternion rotate = Quaternion.Euler(new Vector3(0, angles.y, angles.z));
            PlayEffectView.Play(m_effectName, m_destroy, transform.position, rotate, null);
        }
    }
}
