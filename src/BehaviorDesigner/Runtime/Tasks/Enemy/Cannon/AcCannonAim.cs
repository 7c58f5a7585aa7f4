/*
 * Puts the Cannon into its aim state and succeeds at once, without waiting for any aiming to
 * complete.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy.Cannon
{
	[TaskCategory("Enemy/Cannon")]
	public class AcCannonAim : Action
	{
		private global::Cannon m_Cannon;

		private SharedVector3 m_target;

		public override void OnAwake()
		{
			this.m_Cannon = base.GetComponent<global::Cannon>();
		}

		public override TaskStatus OnUpdate()
		{
			this.m_Cannon.ChangeCannonState(GameDefine.CannonState.S_Aim);
			return TaskStatus.Success;
		}
	}
}
