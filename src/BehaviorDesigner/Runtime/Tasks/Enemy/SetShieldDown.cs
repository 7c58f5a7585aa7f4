/*
 * Delayed shield-slam hit: radius and damage come from param_5 and param_6 of the current skill,
 * read once in OnStart, and after m_delay seconds they damage the Police layer around this enemy.
 * When the "m_guidspecial" flag is 2, it also ends the level-one guide and records it as done.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/KingShield")]
	internal class SetShieldDown : Action
	{
		[SerializeField]
		private float m_delay;

		private EnemyModel m_enemy;

		private float m_radius;

		private float m_damage;

		private SharedInt m_guidspecial;

		public override void OnStart()
		{
			m_enemy = GetComponent<EnemyModel>();
			string value = ((SharedString)base.Owner.GetVariable("m_curSkillId")).Value;
			m_radius = m_enemy.GetSkillFloatValue(value, "param_5");
			m_damage = m_enemy.GetSkillFloatValue(value, "param_6");
			m_guidspecial = (SharedInt)base.Owner.GetVariable("m_guidspecial");
		}

		public override TaskStatus OnUpdate()
		{
			TimerUtil.In(m_delay, DoDamage);
			return TaskStatus.Success;
		}

		private void DoDamage()
		{
			DamageInfo.DamageType enemyAxe = DamageInfo.DamageType.EnemyAxe;
			DamageInfo damageInfo = new DamageInfo(m_enemy, enemyAxe, transform, m_damage);
			int mask = 1 << Layers.Police;
			BattleUtil.AttackOneScope(damageInfo, m_radius, mask, 0.01f);
			// The flag is read when the timer fires, not when the hit is scheduled.
			if (m_guidspecial.Value == 2)
			{
				vp_GlobalEvent.Send(EventName.LEVEL1_GUID_OVER);
				SaveManager.Instance.SetGuidSpecial("guid_boss_1_1_1");
			}
			// The camera shakes only when the hit reached something.
			if (damageInfo.Hit != null)
			{
				vp_GlobalEvent<int, Vector3>.Send(EventName.SHAKECAMERA, 2, transform.position);
			}
		}
	}
}
