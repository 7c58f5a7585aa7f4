/*
 * Starts the animation timer "m_aniTime" at now plus the configured seconds when it is not running
 * (zero or below), and fails otherwise.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	public class SetAniTimeBegin : Action
	{
		[SerializeField]
		private float m_aniTime;

		public override TaskStatus OnUpdate()
		{
			TaskStatus result;
			if (((SharedFloat)base.Owner.GetVariable("m_aniTime")).Value <= 0f)
			{
				float time = m_aniTime;
				base.Owner.SetVariableValue("m_aniTime", (object)(Time.time + time));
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
