/*
 * Action that waits for the shared m_axeTime deadline. Once Time.time passes it, the timer is
 * cleared, m_target is reset to Vector3.zero and the task succeeds; before that it fails.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/KingShield")]
    class SetAxeEnd : Action
    {
        public override TaskStatus OnUpdate()
        {
            SharedFloat axeTime = Owner.GetVariable("m_axeTime") as SharedFloat;
            if (Time.time > axeTime.Value)
            {
                Owner.SetVariableValue("m_axeTime", 0f);
                // With m_target back at zero, AcThrowAxe plays its animation but throws no axe.
                Owner.SetVariableValue("m_target", Vector3.zero);
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
    }
}
