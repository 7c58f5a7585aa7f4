/*
 * Conditional task that checks the flying enemy against the tree's m_nextTarget point and, on
 * arrival, may start a guide step before succeeding.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// UAV是否到达目标点
    /// 默认判定距离为0.5
    /// </summary>
    [TaskCategory("Enemy/Uav")]
    public class IsFlyAiArrived : Conditional
    {
        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus result;
            float dist = 0f;

            var m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
            bool arrived = Utility3D.WithinRange(m_enemyModel.transform.position, m_nextTarget.Value, 0.5f, out dist);

            if (arrived)
            {
                // Arrived holds "-1" when no guide applies; any other value must parse as an int,
                // which becomes GUIDE_START's argument. The event goes out on every tick that
                // finds the enemy arrived, not only the first.
                if (!"-1".Equals(m_enemyModel.Arrived))
                {//如果存在触发引导
                    vp_GlobalEvent<int>.Send("GUIDE_START", int.Parse(m_enemyModel.Arrived));
                }

                result = TaskStatus.Success;
            }
            else
            {
                result = TaskStatus.Failure;
            }

            return result;
        }
    }
}
