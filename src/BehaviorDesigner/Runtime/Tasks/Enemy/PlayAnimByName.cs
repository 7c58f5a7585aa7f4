/*
 * Plays an Animator state by name on the enemy's Animator each time the task updates.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	public class PlayAnimByName : Action
	{
		public string m_AnimName;

		private EnemyModel m_enemyModel;

		private Animator m_animator;

		public override void OnAwake()
		{
			this.m_enemyModel = base.GetComponent<EnemyModel>();
			this.m_animator = this.m_enemyModel.Animator;
		}

		public override TaskStatus OnUpdate()
		{
			this.m_animator.Play(this.m_AnimName);
			// The status returned is whatever the base Action's OnUpdate returns.
			return base.OnUpdate();
		}
	}
}
