/*
 * Second half of a timed pause. The tree's m_TimeCount holds the end time set by TimeCountBegin.
 * This condition succeeds once Time.time reaches it and then zeroes m_TimeCount so a new pause can
 * start. Before that point it fails.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

//时间计数拍  用于动作间奏
namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class IsTimeCountEnd : Conditional
    {
        protected TaskStatus m_State;
        private float m_TotalCountTime;

        public override void OnAwake()
        {
            // Seeds m_TimeCount from m_TotalCountTime when the task wakes up.
            Owner.SetVariableValue("m_TimeCount", m_TotalCountTime);
        }

        public override TaskStatus OnUpdate()
        {
            SharedFloat timecount = Owner.GetVariable("m_TimeCount") as SharedFloat;

            // Example: an end time of 12 fails at Time.time 11.9 and succeeds at 12.
            if (Time.time >= timecount.Value)
            {
                Owner.SetVariableValue("m_TimeCount", 0.00f);

                m_State = TaskStatus.Success;
            }
            else
            {
                m_State = TaskStatus.Failure;
            }

            return m_State;
        }
    }
}
