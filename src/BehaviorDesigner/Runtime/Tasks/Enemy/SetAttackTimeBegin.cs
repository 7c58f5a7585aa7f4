/*
 * Starts "m_aniTime" for one shot interval taken from the weapon's fire rate: at a rate of 4 the
 * deadline is Time.time + 0.25. Fails while the timer is still positive.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	public class SetAttackTimeBegin : Action
	{
		private EnemyModel m_enemyModel;

		public override void OnAwake()
		{
			m_enemyModel = GetComponent<EnemyModel>();
		}

		public override TaskStatus OnUpdate()
		{
			TaskStatus result;
			if (((SharedFloat)base.Owner.GetVariable("m_aniTime")).Value <= 0f)
			{
				float time = 1f / (float)m_enemyModel.WeaponData.Weapon_fire_rate;
				base.Owner.SetVariableValue("m_aniTime", (object)(Time.time + time));
				result = TaskStatus.Success;
			}
			else
			{
				result = TaskStatus.Failure;
			}
			return result;
		}
	}
}
