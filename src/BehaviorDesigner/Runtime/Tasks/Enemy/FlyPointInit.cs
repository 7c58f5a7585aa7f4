/*
 * Behavior tree action that prepares a flying enemy. OnStart empties the shared m_allTarget list,
 * refills m_currentBulletCount to the magazine size and sets m_aiState to 0; OnUpdate then builds
 * one fire point per cover listed in attack_pos, enables the Animator and succeeds. It leaves
 * m_nextTarget on the last point, so SetFlyNextPoint, which advances from the current entry, moves
 * to index 0 next unless an earlier point is identical.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 初始化飞行的路径
    /// </summary>
    [TaskCategory("Enemy/Uav")]
    public class FlyPointInit : Action
    {
        private float m_back_distance = 1.5f;
        private EnemyModel m_enemyModel;

        private SharedVec3List m_allPoints;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();

            m_allPoints = Owner.GetVariable("m_allTarget") as SharedVec3List;
        }

        public override void OnStart()
        {
            m_allPoints.Value.Clear();

            Owner.SetVariableValue("m_currentBulletCount", (int)m_enemyModel.WeaponData.Weapon_magazine_size);
            Owner.SetVariableValue("m_aiState", 0);
        }

        public override TaskStatus OnUpdate()
        {
            InitAllPoints();

            //开启动画器
            m_enemyModel.Animator.enabled = true;
            return TaskStatus.Success;
        }

        private void InitAllPoints()
        {
            // Points are only added to an empty list, so they are never appended twice.
            if (m_allPoints.Value.Count == 0)
            {
                var blind_number = m_enemyModel.attack_pos;

                for (int i = 0; i < blind_number.Length; i++)
                {
                    // Each point sits m_back_distance behind the cover along its local back axis:
                    // an unrotated cover at (10,0,0) gives (10,0,-1.5).
                    var blindage = GameObject.Find(string.Format("{0}{1}", "blindage_", blind_number[i]));

                    //计算火炮开火坐标
                    var firePoint = blindage.transform.position + (blindage.transform.rotation * (Vector3.back * m_back_distance));
                    //添加一个掩体开火位置列表
                    m_allPoints.Value.Add(firePoint);
                }

                Owner.SetVariableValue("m_nextTarget", m_allPoints.Value[m_allPoints.Value.Count - 1]);
            }
        }
    }
}
