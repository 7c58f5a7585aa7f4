/*
 * Behavior tree action that hands a SHOW_ZOMBIE_ATTACK global event for this enemy to TimerUtil.In
 * with m_delay, and succeeds at once without waiting for it.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 执行攻击
    /// </summary>
    [TaskCategory("Enemy/ZombieShield")]
    internal class SetZombieAttack : Action
    {

        /// <summary>
        /// The hand is sent as its int value: None 0, RightHand 1, LeftHand 2.
        /// </summary>
        enum Hand
        {
            None = 0,
            RightHand,
            LeftHand,
            Max,
        }

        [SerializeField]
        private Hand m_hand = 0;

        [SerializeField]
        private float m_delay = 0;//延迟

        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            // Each update schedules its own call, so running the task again queues another event.
            TimerUtil.In(m_delay, DoTask);
            return TaskStatus.Success;
        }

        private void DoTask()
        {
            vp_GlobalEvent<EnemyModel, int>.Send(EventName.SHOW_ZOMBIE_ATTACK, m_enemyModel, (int)m_hand);
        }
    }
}
