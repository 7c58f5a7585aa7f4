/*
 * Behavior tree action that advances the flying enemy to the next point in the shared m_allTarget
 * list, cycling back to the start, and stores it in m_nextTarget and on EnemyModel.NextTarget.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 设置下一个要去的坐标
    /// </summary>
    [TaskCategory("Enemy/Uav")]
    public class SetFlyNextPoint : Action
    {
        private SharedVec3List m_allPoints;

        private SharedVector3 m_nextTarget;

        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_allPoints = Owner.GetVariable("m_allTarget") as SharedVec3List;

            m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;

            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            GetNextPoint();

            return TaskStatus.Success;
        }

        private void GetNextPoint()
        {
            // The current point is found by exact Vector3 equality; a value not in the list
            // restarts at index 0 and the last entry wraps: with 3 points, index 2 goes to 0 and
            // index 0 goes to 1.
            int index = m_allPoints.Value.IndexOf(m_nextTarget.Value);
            if (index == -1)
            {
                index = 0;
            }
            else {
                index = index >= (m_allPoints.Value.Count - 1) ? 0 : index + 1;
            }
            m_nextTarget.Value = m_allPoints.Value[index];
            Owner.SetVariableValue("m_nextTarget", m_nextTarget.Value);

            m_enemyModel.NextTarget = m_nextTarget.Value;
        }
    }
}
