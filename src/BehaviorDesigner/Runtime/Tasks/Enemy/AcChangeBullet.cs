/*
 * Starts a reload: it plays the weapon's reload sound on this object's AudioSource and cross-fades
 * to a reload animation chosen by the tree's m_stand value. It returns Success at once, so the
 * tree does not wait for the animation to finish.
 */
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcChangeBullet : Action
    {

        private Animator m_animator;
        private EnemyModel m_enemyModel;
        /// <summary>
        /// Stance flag from the tree; 0 selects the standing reload and any other value selects the
        /// crouching one.
        /// </summary>
        private SharedInt m_stand;


        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;   
            m_stand = Owner.GetVariable("m_stand") as SharedInt;
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus state = TaskStatus.Success;

            // Requires an AudioSource on the same GameObject as the task.
            AudioMusicManager.Play3DEffectByID(m_enemyModel.WeaponData.sound_reload, gameObject.GetComponent<AudioSource>());

            if (m_stand.Value == 0)
            {
                // Both clips live on the DownMask2 layer and blend in over 0.5.
                m_animator.CrossFade("DownMask2.StandReload", 0.5f);
            }
            else
            {
                m_animator.CrossFade("DownMask2.CrouchReload", 0.5f);
            }

            return state;
        }
    }
}
