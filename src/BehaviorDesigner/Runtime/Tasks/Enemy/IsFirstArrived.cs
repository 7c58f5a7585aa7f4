/*
 * Conditional that succeeds once, when the shared m_nextTarget is one of the first three points in
 * m_allTarget and m_firstArrive is still false. It then sets m_firstArrive, so later checks fail
 * until something clears the flag.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsFirstArrived : Conditional
    {
        SharedVec3List m_allTarget;
        SharedVector3 m_nextTarget;
        SharedBool m_firstArrive;
        public override void OnAwake()
        {
            m_allTarget = Owner.GetVariable("m_allTarget") as SharedVec3List;
            m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
            m_firstArrive = Owner.GetVariable("m_firstArrive") as SharedBool;

        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            // IndexOf returns -1 when m_nextTarget is not in the list, which fails. Indexes 0, 1
            // and 2 qualify.
            int pos = m_allTarget.Value.IndexOf(m_nextTarget.Value);
            if (!m_firstArrive.Value && (pos >= 0 && pos <= 2))
            {
                // Setting the flag is what makes the success one-time.
                Owner.SetVariableValue("m_firstArrive", true);
                ret = TaskStatus.Success;
            }
            else
            {
                ret = TaskStatus.Failure;
            }
            return ret;
        }
    }
}
