/*
 * Shows or hides the joystick UI and the boss UI together. The joystick object is found by name
 * once and cached in the tree's "m_sceneUI", so later runs skip the lookup.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	internal class SetFightUi : Action
	{
		[SerializeField]
		private bool m_bVisible;

		private GameObject m_sceneUI;

		public override void OnStart()
		{
			GameObject value = ((SharedGameObject)base.Owner.GetVariable("m_sceneUI")).Value;
			// GameObject.Find only finds active objects, so the first lookup has to happen while
			// the joystick is visible.
			if ((Object)value == (Object)null)
			{
				m_sceneUI = GameObject.Find("joyStickControl");
				base.Owner.SetVariableValue("m_sceneUI", (object)m_sceneUI);
			}
			else
			{
				m_sceneUI = value;
			}
		}

		public override TaskStatus OnUpdate()
		{
			m_sceneUI.SetActive(m_bVisible);
			((Component)((Component)BattleUIManager.Instance.BossUIMgr).transform).gameObject.SetActive(m_bVisible);
			return TaskStatus.Success;
		}
	}
}
