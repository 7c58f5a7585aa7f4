/*
 * Switches the king's shield: status 1 plays a defense sound and, one second later, a second sound
 * and the status broadcast to active enemies; status 0 broadcasts at once. Other values only
 * return success.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/KingShield")]
	internal class SetKingShildStatu : Action
	{
		[SerializeField]
		private int m_sKingStatu;

		private EnemyModel m_king;

		public override void OnStart()
		{
			m_king = GetComponent<EnemyModel>();
		}

		public override TaskStatus OnUpdate()
		{
			string value = ((SharedString)base.Owner.GetVariable("m_curSkillId")).Value;
			m_king.GetSkillFloatValue(value, "param_3");
			if (m_sKingStatu == 1)
			{
				AudioMusicManager.PlayEffectByID("BOSS_dw_defense_2", m_king.Audio, 0.5f, false);
				TimerUtil.In(1f, SendInviccible);
			}
			else if (m_sKingStatu == 0)
			{
				SendInviccible();
			}
			return TaskStatus.Success;
		}

		/// <summary>
		/// The status is read again when the timer fires, so a change to m_sKingStatu within that
		/// second changes what is sent.
		/// </summary>
		private void SendInviccible()
		{
			if (m_sKingStatu == 1)
			{
				AudioMusicManager.Play3DEffectByID("BOSS_dw_defense_1", m_king.Audio);
			}
			EnemyBornManager.Instance.SetActiveEnemyStatu(m_sKingStatu);
		}
	}
}
