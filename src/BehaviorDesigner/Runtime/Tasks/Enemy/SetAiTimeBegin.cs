/*
 * Arms the AI timer "m_aiTime" as an absolute deadline, only when it is zero or below; otherwise
 * it fails, meaning a timer is already running.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	public class SetAiTimeBegin : Action
	{
		[SerializeField]
		public float m_aiTime;

		[SerializeField]
		private string m_lowtime;

		[SerializeField]
		private string m_uppertime;

		private EnemyModel m_enemyModel;

		public override void OnAwake()
		{
			m_enemyModel = GetComponent<EnemyModel>();
		}

		public override TaskStatus OnUpdate()
		{
			TaskStatus result;
			if (((BehaviorDesigner.Runtime.SharedFloat)base.Owner.GetVariable("m_aiTime")).Value <= 0f)
			{
				// With a key in m_lowtime, the duration is random between the model's AI values
				// for the lower and upper keys; otherwise the fixed m_aiTime is used. Example:
				// values 2 and 4 at Time.time 10 give a deadline between 12 and 14.
				if ((string.IsNullOrEmpty(m_lowtime) ? "" : m_lowtime) != null && !(string.IsNullOrEmpty(m_lowtime) ? "" : m_lowtime).Equals(""))
				{
					float time = Random.Range(m_enemyModel.GetAiFloatValue(m_lowtime), m_enemyModel.GetAiFloatValue(m_uppertime));
					base.Owner.SetVariableValue("m_aiTime", (object)(Time.time + time));
				}
				else
				{
					float time2 = m_aiTime;
					base.Owner.SetVariableValue("m_aiTime", (object)(Time.time + time2));
				}
				result = TaskStatus.Success;
			}
			else
			{
				result = TaskStatus.Failure;
			}
			return result;
		}
	}
}
