/*
 * Condition that succeeds when the current move target equals the final patrol point that
 * PointInit stored in m_lastTarget.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	public class IsLastPoint : Conditional
	{
		private SharedVector3 m_nextTarget;

		private SharedVector3 m_lastTarget;

		public override void OnAwake()
		{
		}

		public override TaskStatus OnUpdate()
		{
			// Both variables are looked up again on each tick rather than cached.
			this.m_nextTarget = (base.Owner.GetVariable("m_nextTarget") as SharedVector3);
			this.m_lastTarget = (base.Owner.GetVariable("m_lastTarget") as SharedVector3);
			// Unity's == on Vector3 is approximate, so points that differ only by tiny float error
			// still match.
			if (this.m_nextTarget.Value == this.m_lastTarget.Value)
			{
				return TaskStatus.Success;
			}
			return TaskStatus.Failure;
		}
	}
}
