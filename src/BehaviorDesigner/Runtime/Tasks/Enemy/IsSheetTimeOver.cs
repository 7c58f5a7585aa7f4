/*
 * Deadline check on the shared m_sheetTime. Once Time.time passes it, the value is reset to 0 and
 * the task succeeds; before that it fails. ResetKingData also clears this value.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    class IsSheetTimeOver : Conditional
    {
        public override TaskStatus OnUpdate()
        {
            SharedFloat SheetTime = Owner.GetVariable("m_sheetTime") as SharedFloat;
            if (Time.time > SheetTime.Value)
            {
                Owner.SetVariableValue("m_sheetTime", 0f);
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
    }
}
