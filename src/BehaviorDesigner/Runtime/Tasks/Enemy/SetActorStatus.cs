/*
 * Casts the serialized integer to an enemy state and assigns it to the EnemyModel found on awake;
 * the default 1 maps to the enum member whose value is 1.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	internal class SetActorStatus : Action
	{
		[SerializeField]
		private int m_status = 1;

		private EnemyModel m_enemy;

		public override void OnAwake()
		{
			m_enemy = GetComponent<EnemyModel>();
		}

		public override TaskStatus OnUpdate()
		{
			m_enemy.State = (EnemyModel.E_ENEMY_STATE)m_status;
			return TaskStatus.Success;
		}
	}
}
