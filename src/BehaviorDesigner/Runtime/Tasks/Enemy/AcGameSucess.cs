/*
 * Reports a won game for this enemy. It caches the EnemyModel, schedules the GAMESUCESS_MODE
 * global event through TimerUtil one unit later, and returns Success immediately instead of
 * waiting.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcGameSucess : Action
    {

        private EnemyModel m_enemyModel;

        public override TaskStatus OnUpdate()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            // The callback reads m_enemyModel when it fires, so the field must still refer to this
            // enemy at that point.
            TimerUtil.In(1, new TimerUtil.Callback(GameSucess));
            return TaskStatus.Success;
        }

        private void GameSucess()
        {
            vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, m_enemyModel);
        }

    }
}
