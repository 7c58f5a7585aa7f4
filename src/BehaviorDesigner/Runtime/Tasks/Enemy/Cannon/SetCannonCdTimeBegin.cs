/*
 * Starts the cooldown timer m_cdTime when it is idle, using the cannon's shot_gap value as the
 * duration.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy.Cannon
{
	[TaskCategory("Enemy/Cannon")]
	public class SetCannonCdTimeBegin : Action
	{
		private global::Cannon m_cannon;

		public override void OnAwake()
		{
			this.m_cannon = base.GetComponent<global::Cannon>();
		}

		public override TaskStatus OnUpdate()
		{
			TaskStatus result;
			// Zero or less means idle. A pending deadline makes the task fail without changing it.
			if ((base.Owner.GetVariable("m_cdTime") as SharedFloat).Value <= 0f)
			{
				float num = this.m_cannon.getValueByName("shot_gap");
				// Example: a shot_gap of 2 at Time.time 30.0 stores 32.0.
				base.Owner.SetVariableValue("m_cdTime", Time.time + num);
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
