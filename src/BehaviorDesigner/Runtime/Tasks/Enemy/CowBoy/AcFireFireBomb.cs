/*
 * Throws the previously created fire bomb toward the position held in m_rpg_target. It succeeds on
 * every update, whether or not a throw happened.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy.CowBoy
{
	[TaskCategory("Enemy/CowBoy")]
	public class AcFireFireBomb : Action
	{
		private EnemyModel m_enemyModel;

		private Vector3 m_target;

		public override void OnAwake()
		{
			this.m_enemyModel = base.GetComponent<EnemyModel>();
		}

		public override TaskStatus OnUpdate()
		{
			this.ScanForTarget();
			this.DoAttack();
			return TaskStatus.Success;
		}

		private void ScanForTarget()
		{
			// The target is reread on each update so the tree can change it between runs.
			this.m_target = (base.Owner.GetVariable("m_rpg_target") as SharedVector3).Value;
		}

		private void DoAttack()
		{
			// Vector3.zero stands for no target, which is also the value ResetCowBoyData writes.
			// Unity's != on vectors is approximate, so points very near the origin also count as
			// zero.
			if (this.m_target != Vector3.zero)
			{
				// Uses the bomb AcCreateFireBomb stored on the model and adds a FireBomb component
				// if it is missing.
				FireBomb fireBomb = this.m_enemyModel.m_FireBomb.GetComponent<FireBomb>();
				if (fireBomb == null)
				{
					fireBomb = this.m_enemyModel.m_FireBomb.AddComponent<FireBomb>();
				}
				fireBomb.ThrowFireBomb(this.m_target);
			}
		}
	}
}
