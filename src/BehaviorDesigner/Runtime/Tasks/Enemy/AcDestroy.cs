/*
 * Removes the owning enemy through EnemyModel.RemoveSelf as soon as it runs, and returns Success.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcDestroy : Action
    {
        public override TaskStatus OnUpdate()
        {
            TaskStatus state = TaskStatus.Success;
            EnemyModel enemyModel = GetComponent<EnemyModel>();
            enemyModel.RemoveSelf();
            return state;
        }
    }
}
