/*
 * Records the enemy target's position in "m_target" and shows a "warn" effect for 2 seconds where
 * a ray from the enemy's hit point toward its own root hits an enemy blocker within 10 units.
 * Fails when there is no target.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Nightmare.Effect;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/KingShield")]
	internal class SetTargetWarn : Action
	{
		private EnemyModel m_enemyModel;

		private Transform m_head;

		public override void OnAwake()
		{
			m_enemyModel = ((Component)transform).GetComponent<EnemyModel>();
			m_head = ((Component)m_enemyModel.HitPoint).transform;
		}

		public override TaskStatus OnUpdate()
		{
			Transform enemyTarget = GameModeManager.Instance.GetEnemyTarget(1);
			if ((Object)enemyTarget != (Object)null)
			{
				base.Owner.SetVariableValue("m_target", (object)enemyTarget.position);
				ShowWarn();
				return TaskStatus.Success;
			}
			return TaskStatus.Failure;
		}

		private void ShowWarn()
		{
			// The ray runs from the hit point to the root, so it points down when the hit point
			// sits above the root; no effect plays when the ray hits nothing.
			Vector3 val = transform.position - m_head.position;
			RaycastHit hit;
			if (Physics.Raycast(new Ray(m_head.position, val.normalized), out hit, 10f, Layers.Mask.EnemyBlockers))
			{
				Vector3 point = hit.point;
				Transform enemyTarget = GameModeManager.Instance.GetEnemyTarget(3);
				PlayEffectView.Play("warn", 2f, point, enemyTarget);
			}
		}
	}
}
