/*
 * Toggles player control around boss sequences: the FPS camera controller and the joystick object
 * are enabled or disabled to match m_enable, a give-up-fire event is sent and the boss UI is shown
 * or hidden. The checks before each change leave objects that already match untouched.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/KingShield")]
	internal class SetCamEnable : Action
	{
		[SerializeField]
		private bool m_enable;

		public override TaskStatus OnUpdate()
		{
			FPSCameraController camCtl = EnemyBornManager.Instance.CamCtl;
			GameObject joy = EnemyBornManager.Instance.Joy;
			if (m_enable)
			{
				if (!((Behaviour)camCtl).enabled)
				{
					((Behaviour)camCtl).enabled = true;
				}
				if (!joy.activeSelf)
				{
					joy.SetActive(true);
				}
			}
			else
			{
				if (((Behaviour)camCtl).enabled)
				{
					((Behaviour)camCtl).enabled = false;
				}
				if (joy.activeSelf)
				{
					joy.SetActive(false);
				}
			}
			vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
			((Component)((Component)BattleUIManager.Instance.BossUIMgr).transform).gameObject.SetActive(m_enable);
			return TaskStatus.Success;
		}
	}
}
