/*
 * Conditional that succeeds when Time.time is within before seconds of, or past, the deadline in a
 * shared float. This holds only while that deadline is positive. Unlike IsAiTimeOver, it does not
 * clear the value.
 */
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsAiTimeOverBefore : Conditional
    {
        [SerializeField]
        private float before;
        [SerializeField]
        private string m_times;
        public override void OnAwake()
        {
            // An empty or null inspector field falls back to m_aiTime.
            if (m_times == null || m_times == string.Empty)
                m_times = "m_aiTime";
        }
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            SharedFloat AiTime = Owner.GetVariable(m_times) as SharedFloat;
            // With a deadline of 10 and before at 2, the task succeeds once Time.time exceeds 8. A
            // cleared deadline of 0 always fails.
            if (AiTime.Value>0 && Time.time > (AiTime.Value - before))
            {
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
