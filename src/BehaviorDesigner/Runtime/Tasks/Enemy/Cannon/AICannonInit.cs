/*
 * Gate task that keeps failing until the Cannon on the same object reports Loaded, then succeeds.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy.Cannon
{
	[TaskCategory("Enemy/Cannon")]
	public class AICannonInit : Action
	{
		[SerializeField]
		public bool m_IsShowGun;

		private global::Cannon m_cannon;

		public override void OnAwake()
		{
			this.m_cannon = base.GetComponent<global::Cannon>();
		}

		public override TaskStatus OnUpdate()
		{
			TaskStatus result = TaskStatus.Failure;
			// Returning Failure while loading lets the tree retry this task on later ticks.
			if (this.m_cannon.Loaded)
			{
				result = TaskStatus.Success;
			}
			return result;
		}
	}
}
