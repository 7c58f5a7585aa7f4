/*
 * Starts the attack animation timer m_aniTime when it is idle, spacing shots by the inverse of the
 * weapon's fire rate.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy.Cannon
{
	[TaskCategory("Enemy/Cannon")]
	public class SetCannonAttackTimeBegin : Action
	{
		private global::Cannon m_canonModel;

		public override void OnAwake()
		{
			this.m_canonModel = base.GetComponent<global::Cannon>();
		}

		public override TaskStatus OnUpdate()
		{
			TaskStatus result;
			if ((base.Owner.GetVariable("m_aniTime") as SharedFloat).Value <= 0f)
			{
				// Example: a fire rate of 4 gives 0.25 seconds, so at Time.time 10.0 the deadline
				// becomes 10.25.
				float num = 1f / (float)this.m_canonModel.WeaponData.Weapon_fire_rate;
				base.Owner.SetVariableValue("m_aniTime", Time.time + num);
				result = TaskStatus.Success;
			}
			else
			{
				// A deadline is already pending, so it is kept and the task fails.
				result = TaskStatus.Failure;
			}
			return result;
		}
	}
}
