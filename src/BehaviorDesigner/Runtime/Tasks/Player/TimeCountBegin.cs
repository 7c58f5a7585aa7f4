/*
 * First half of a timed pause. When the tree's m_TimeCount is 0 or less, it stores the pause end
 * as m_TotalCountTime plus Time.time and succeeds. While a pause is already pending it fails, so a
 * running pause is not restarted.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

//时间计数拍  用于动作间奏
namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class TimeCountBegin : Action
    {
        protected TaskStatus m_State;

        [SerializeField]
        private SharedFloat m_TotalCountTime;

        public override void OnAwake()
        {
          
        }

        public override TaskStatus OnUpdate()
        {
            SharedFloat timecount = Owner.GetVariable("m_TimeCount") as SharedFloat;

            if (timecount.Value <= 0)
            {
                // Example: a duration of 2 at Time.time 10 stores 12, which IsTimeCountEnd then
                // waits for.
                Owner.SetVariableValue("m_TimeCount", m_TotalCountTime.Value + Time.time);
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
