/*
 * Clears the cowboy's blackboard: targets go to Vector3.zero, the AI state goes to 0, and timers
 * and counters go to zero.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy.CowBoy
{
	[TaskCategory("Enemy/CowBoy")]
	internal class ResetCowBoyData : Action
	{
		public override TaskStatus OnUpdate()
		{
			// Zero targets read as no target, for example in AcFireFireBomb. Zero timers count as
			// idle for tasks that start a timer only when its value is <= 0.
			base.Owner.SetVariableValue("m_nextTarget", Vector3.zero);
			base.Owner.SetVariableValue("m_aiState", 0);
			base.Owner.SetVariableValue("m_aiTime", 0f);
			base.Owner.SetVariableValue("m_lastTarget", Vector3.zero);
			base.Owner.SetVariableValue("m_TimeCount", 0f);
			base.Owner.SetVariableValue("m_aniTime", 0f);
			base.Owner.SetVariableValue("m_currentBulletCount", 0);
			base.Owner.SetVariableValue("m_sheetTime", 0f);
			base.Owner.SetVariableValue("m_rpg_target", Vector3.zero);
			base.Owner.SetVariableValue("m_flyTim", 0f);
			return TaskStatus.Success;
		}
	}
}
