/*
 * Action that plays the inspector's sound id on the enemy model's audio source with the configured
 * delay. The model is fetched on each start.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/KingShield")]
    class PlayAudio : Action
    {
        [SerializeField]
        private string m_audioName;
        [SerializeField]
        private float m_delay;

        private EnemyModel m_king;

        public override void OnStart()
        {
            m_king = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            // Returns Success at once, without waiting for the delay or the sound to finish.
            AudioMusicManager.PlayEffectByID(m_audioName, m_king.Audio, m_delay);
            return TaskStatus.Success;
        }
    }
}
