/*
 * Behavior tree action that starts a five-second eased tween of the enemy toward the tree's
 * m_nextTarget point and succeeds at once, without waiting for arrival.
 */
using BehaviorDesigner.Runtime.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 移动到下一个位置
    /// </summary>
    [TaskCategory("Enemy/Uav")]
    public class FlyMoveToPoint : Action
    {
        private EnemyModel m_enemyModel;
        private SharedVector3 m_nextPoint;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            // The variable is read on every update so the tween uses the latest point chosen by
            // SetFlyNextPoint or FlyPointInit.
            m_nextPoint = Owner.GetVariable("m_nextTarget") as SharedVector3;

            m_enemyModel.transform.DOMove(m_nextPoint.Value, 5f).SetEase(Ease.InOutQuart);
            return TaskStatus.Success;
        }
    }
}
