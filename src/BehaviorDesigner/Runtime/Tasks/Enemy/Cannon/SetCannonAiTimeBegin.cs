/*
 * Starts the cannon's AI timer when it is idle, turning a duration into an absolute deadline in
 * the tree variable m_aiTime.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy.Cannon
{
	[TaskCategory("Enemy/Cannon")]
	public class SetCannonAiTimeBegin : Action
	{
		[SerializeField]
		public float m_aiTime;

		[SerializeField]
		private string m_lowtime;

		[SerializeField]
		private string m_uppertime;

		private global::Cannon m_cannon;

		public override void OnAwake()
		{
			this.m_cannon = base.GetComponent<global::Cannon>();
		}

		public override TaskStatus OnUpdate()
		{
			TaskStatus result;
			// A value of zero or less means no timer is running. While a deadline is pending the
			// task fails and leaves it untouched.
			if ((base.Owner.GetVariable("m_aiTime") as SharedFloat).Value <= 0f)
			{
				// A non-empty m_lowtime selects a random time between the sheet values read by the
				// m_lowtime and m_uppertime names.
				if (this.m_lowtime != null && !this.m_lowtime.Equals(""))
				{
					float randomValueByName = UnityEngine.Random.Range((float)this.m_cannon.getValueByName(this.m_lowtime), this.m_cannon.getValueByName(this.m_uppertime));
					base.Owner.SetVariableValue("m_aiTime", Time.time + randomValueByName);
				}
				else
				{
					float num = this.m_aiTime;
					// Example: with Time.time at 12.0 and a duration of 3, the variable becomes
					// 15.0.
					base.Owner.SetVariableValue("m_aiTime", Time.time + num);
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
