/*
 * Starts a melee attack. It sends HAND_ATTACK to this GameObject and a global SHOW_ZOMBIE_ATTACK
 * that carries the tree's m_attactId value, then returns Success at once.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcHandAttack : Action
    {
        private EnemyModel m_enemyModel;


        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus state = TaskStatus.Success;
            
            SharedInt attactId = Owner.GetVariable("m_attactId") as SharedInt;

            // DontRequireReceiver lets the send go ahead even when nothing on the object listens.
            vp_TargetEvent<object>.Send(gameObject, EventName.HAND_ATTACK, m_enemyModel, vp_TargetEventOptions.DontRequireReceiver);
            vp_GlobalEvent<EnemyModel, int>.Send(EventName.SHOW_ZOMBIE_ATTACK, m_enemyModel, attactId.Value);
           
            return state;
        }
    }
}
