/*
 * Enters the scan state only when the Cannon reports a scan target, failing otherwise so the tree
 * can take another branch.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy.Cannon
{
	[TaskCategory("Enemy/Cannon")]
	public class AcScan : Action
	{
		private global::Cannon m_Cannon;

		private TaskStatus ret;

		public override void OnAwake()
		{
			this.m_Cannon = base.GetComponent<global::Cannon>();
		}

		public override TaskStatus OnUpdate()
		{
			// When there is no target, the cannon's state is left unchanged.
			if (this.m_Cannon.GetScanTarget() != null)
			{
				this.m_Cannon.ChangeCannonState(GameDefine.CannonState.S_Scan);
				this.ret = TaskStatus.Success;
			}
			else
			{
				this.ret = TaskStatus.Failure;
			}
			return this.ret;
		}
	}
}
