/*
 * Advances m_nextTarget to the following point in m_allTarget, stopping at the end rather than
 * wrapping. The new point is written to the tree variable and to EnemyModel.NextTarget.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/Bust")]
	public class SetNextPoint : Action
	{
		private SharedVec3List m_allTarget;

		private SharedVector3 m_nextTarget;

		private EnemyModel m_enemyModel;

		public override void OnAwake()
		{
			this.m_allTarget = (base.Owner.GetVariable("m_allTarget") as SharedVec3List);
			this.m_nextTarget = (base.Owner.GetVariable("m_nextTarget") as SharedVector3);
			this.m_enemyModel = base.GetComponent<EnemyModel>();
		}

		public override TaskStatus OnUpdate()
		{
			this.GetNextPoint();
			return TaskStatus.Success;
		}

		private void GetNextPoint()
		{
			// IndexOf uses Vector3.Equals, which needs an exact match on every component.
			int num = this.m_allTarget.Value.IndexOf(this.m_nextTarget.Value);
			if (num == -1)
			{
				// If the current target is not in the list, for example a zero vector after a
				// reset, the route restarts at the first point.
				num = 0;
			}
			else
			{
				// Example: with 3 points, index 1 becomes 2, and index 2 stays at 2.
				num = ((num >= this.m_allTarget.Value.Count - 1) ? num : (num + 1));
			}
			this.m_nextTarget.Value = this.m_allTarget.Value[num];
			base.Owner.SetVariableValue("m_nextTarget", this.m_nextTarget.Value);
			this.m_enemyModel.NextTarget = this.m_nextTarget.Value;
		}
	}
}
