/*
 * Action that sends one camera event: CAMERA_FEATURE_BEGIN with the shared m_target when m_fovTo
 * is set, otherwise CAMERA_FEATURE_END. On start, an unset target (Vector3.zero) is replaced with
 * the boss's blindage point.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/KingShield")]
    class SendFovToCam : Action
    {
        [SerializeField]
        private bool m_fovTo;

        private SharedVector3 m_tar;

        /// <summary>
        /// Set after the event is sent. While it is true, updates return Success without sending.
        /// </summary>
        private bool ret;

        private EnemyModel m_enemy;

        public override void OnAwake()
        {
            m_enemy = GetComponent<EnemyModel>();
        }

        public override void OnStart()
        {
            m_tar = Owner.GetVariable("m_target") as SharedVector3;

            if (m_tar.Value == Vector3.zero)
            {
                Transform main = EnemyBornManager.Instance.Blindage.Find("blindage_" + m_enemy.attack_pos[0]);
                // The blindage point is also written to m_target, so later tasks such as
                // AcThrowAxe aim at it.
                m_tar = main.transform.position;
                Owner.SetVariableValue("m_target", m_tar.Value);
            }
        }
        public override TaskStatus OnUpdate()
        {
            if (!ret)
            {
                if (m_fovTo)
                {
                    vp_GlobalEvent<Vector3>.Send(EventName.CAMERA_FEATURE_BEGIN, m_tar.Value);
                }
                else
                {
                    vp_GlobalEvent.Send(EventName.CAMERA_FEATURE_END);
                }
                ret = true;
            }   
            return TaskStatus.Success;
        }
    }
}
