/*
 * Sends the NavMeshAgent toward the point in m_nextTarget, using the enemy's current speed. It
 * succeeds as soon as the destination is issued, without waiting for arrival.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/Bust")]
	public class MoveToPoint : Action
	{
		private NavMeshAgent m_agent;

		private EnemyModel m_enemyModel;

		private SharedVector3 m_nextPoint;

		public override void OnAwake()
		{
			this.m_enemyModel = base.GetComponent<EnemyModel>();
			this.m_agent = base.GetComponent<NavMeshAgent>();
		}

		public override TaskStatus OnUpdate()
		{
			// Speed is copied on every update, so changes to Enemy_speed take effect on the next
			// move.
			this.m_agent.speed = this.m_enemyModel.Enemy_speed;
			// The agent must be active for SetDestination to work, so it is enabled first.
			this.m_agent.enabled = true;
			this.m_nextPoint = (base.Owner.GetVariable("m_nextTarget") as SharedVector3);
			this.m_agent.SetDestination(this.m_nextPoint.Value);
			return TaskStatus.Success;
		}
	}
}
