/*
 * Switches the Cannon to the state chosen in the inspector and succeeds at once, without waiting
 * for the state to play out.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy.Cannon
{
	[TaskCategory("Enemy/Cannon")]
	public class AcCannonAct : Action
	{
		private global::Cannon m_Cannon;

		private SharedVector3 m_target;

		private TaskStatus ret;

		[SerializeField]
		public GameDefine.CannonState m_actType;

		public override void OnAwake()
		{
			this.m_Cannon = base.GetComponent<global::Cannon>();
		}

		public override TaskStatus OnUpdate()
		{
			// The state comes from the serialized m_actType, so one task class can serve any
			// cannon state.
			this.m_Cannon.ChangeCannonState(this.m_actType);
			return TaskStatus.Success;
		}
	}
}
