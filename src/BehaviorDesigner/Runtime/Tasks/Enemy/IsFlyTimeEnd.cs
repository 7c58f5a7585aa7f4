/*
 * Deadline check on the shared m_flyTim. Once Time.time passes it, the value is reset to 0 and the
 * task succeeds; before that it fails. ResetKingData also clears this value.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/KingShield")]
    class IsFlyTimeEnd : Conditional
    {
        public override TaskStatus OnUpdate()
        {
            SharedFloat FlyTime = Owner.GetVariable("m_flyTim") as SharedFloat;
            if (Time.time > FlyTime.Value)
            {
                Owner.SetVariableValue("m_flyTim", 0f);
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
    }
}
