/*
 * Behavior tree action that launches a venom projectile from the enemy's HitPoint toward the
 * transform held in the tree's m_aimTarget variable. The spawned object is sent a DOPATHHANDLE
 * event carrying its path settings, the CreateZombieBomb.CreateBomb callback and the bomb settings
 * meant for that callback. It succeeds in one tick, or fails without spawning when the aim target
 * is null.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 喷吐毒液
    /// </summary>
    [TaskCategory("Enemy/zombie")]
    public class AcSprayVenom : Action
    {
        private EnemyModel m_enemyModel;
        private SharedTransform m_target;

        //传给炸弹的参数
        private CreateZombieBomb.BombInfo m_bombinfo;
        private PathHandle.PathHandleinfo m_pathInfo;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_target = Owner.GetVariable("m_aimTarget") as SharedTransform;

        }

        public override TaskStatus OnUpdate()
        {
            Transform target = m_target.Value;
            
            if (target != null)
            {
                var bombObj = ResoucesLoading.Instance.Instantiate(ResoucesLoading.SPRAYVENOM);
                bombObj.transform.position = m_enemyModel.HitPoint.transform.position;

                m_bombinfo.m_ID = m_enemyModel.enemyAI_ID;
                // Both infos take the target's position at launch as a Vector3 value, so the
                // projectile heads to where the target was, not where it moves later.
                m_bombinfo.m_target = target.position;
                m_pathInfo.m_speed = 30f;
                m_pathInfo.m_target = target.position;
                var zb = bombObj.GetComponent<CreateZombieBomb>();

                vp_TargetEvent<PathHandle.PathHandleinfo, PathHandle.ArgCallback, object>.Send(bombObj.gameObject,
                        EventName.DOPATHHANDLE, m_pathInfo, zb.CreateBomb, m_bombinfo,
                        vp_TargetEventOptions.DontRequireReceiver);
                return TaskStatus.Success;
            }else {
                return TaskStatus.Failure;
            }
           
        }
    }
}
