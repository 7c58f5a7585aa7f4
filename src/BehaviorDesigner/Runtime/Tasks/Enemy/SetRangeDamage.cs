/*
 * Schedules an area hit: after m_delay seconds, the "m_sharedDamage" damage is applied within
 * "m_sharedRadius" to the Police layer around this enemy, and the camera shakes if something was
 * hit and m_beShakeCam is set. Returns success at once, before the damage lands.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	public class SetRangeDamage : Action
	{
		[SerializeField]
		private bool m_beShakeCam = true;

		[SerializeField]
		private float m_delay;

		private EnemyModel m_enemy;

		public SharedFloat m_sharedRadius;

		public SharedFloat m_sharedDamage;

		public override void OnStart()
		{
			m_enemy = GetComponent<EnemyModel>();
		}

		public override TaskStatus OnUpdate()
		{
			TimerUtil.In(m_delay, DoDamage);
			return TaskStatus.Success;
		}

		private void DoDamage()
		{
			DamageInfo.DamageType enemyAxe = DamageInfo.DamageType.EnemyAxe;
			DamageInfo damageInfo = new DamageInfo(m_enemy, enemyAxe, transform, m_sharedDamage.Value);
			// Layer masks use one bit per layer, so this mask selects only the Police layer.
			int mask = 1 << Layers.Police;
			BattleUtil.AttackOneScope(damageInfo, m_sharedRadius.Value, mask, 0.01f);
			if (damageInfo.Hit != null && m_beShakeCam)
			{
				vp_GlobalEvent<int, Vector3>.Send(EventName.SHAKECAMERA, 2, transform.position);
			}
		}
	}
}
