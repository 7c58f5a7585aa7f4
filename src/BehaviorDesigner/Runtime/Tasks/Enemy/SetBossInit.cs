/*
 * Plays the boss entrance: it initializes the boss health bar with the enemy's HP and name, plays
 * the warning sound, enables the animator and sends a crouch event. A "BossWarn" UI object under
 * the battle UI's parent is reused, or loaded from resources, and hidden again after m_delay
 * seconds by a timer. Enemy type 14 also hides the first child of its RPG gun.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	internal class SetBossInit : Action
	{
		[SerializeField]
		private float m_delay = 1.5f;

		private Transform m_warn;

		private EnemyModel m_enemyModel;

		public override void OnAwake()
		{
			m_enemyModel = GetComponent<EnemyModel>();
		}

		public override TaskStatus OnUpdate()
		{
			BattleUIManager.Instance.BossUIMgr.KingBlood.Init(m_enemyModel.enemy_HP, m_enemyModel.enemy_name);
			AudioMusicManager.Play3DEffectByID("BOSS_warning", m_enemyModel.Audio);
			((Behaviour)m_enemyModel.Animator).enabled = true;
			vp_GlobalEvent<bool>.Send(EventName.CROUCH, true);
			// The loaded copy is renamed "BossWarn" below, so this Find reuses it on later runs
			// instead of loading another one.
			m_warn = ((Component)BattleUIManager.Instance).transform.parent.Find("BossWarn");
			if ((Object)m_warn == (Object)null)
			{
				GameObject val = Object.Instantiate<GameObject>(Resources.Load<GameObject>("battleui/BossWarn"));
				m_warn = val.transform;
				((Object)m_warn).name = "BossWarn";
				m_warn.SetParent(((Component)BattleUIManager.Instance).transform.parent);
				// The cast needs the prefab root to carry a RectTransform; scale and anchored
				// position are reset after reparenting so it sits centred at unit scale.
				RectTransform val2 = (RectTransform)(object)m_warn;
				val2.localScale = Vector3.one;
				val2.anchoredPosition3D = Vector3.zero;
			}
			else
			{
				((Component)m_warn).gameObject.SetActive(true);
			}
			TimerUtil.In(m_delay, Destroy, (object)((Component)m_warn).gameObject);
			SpecialCtl();
			return TaskStatus.Success;
		}

		private void SpecialCtl()
		{
			if (m_enemyModel.enemy_type == 14)
			{
				((Component)((Component)m_enemyModel.RpgGun).transform.GetChild(0)).gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Timer callback; it only deactivates the object, which keeps it available for reuse by
		/// the Find above.
		/// </summary>
		private void Destroy(object obj)
		{
			((GameObject)obj).SetActive(false);
		}
	}
}
