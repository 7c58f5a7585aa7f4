/*
 * Copies one sheet value into a shared float each update. OnAwake picks the reader by m_sheetName:
 * the EnemyAI sheet uses GetValueFromEnemyAi, and the Skill sheet uses GetValueFromSkill.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Hostage.SheetValueGet
{
	[TaskCategory("Enemy")]
	internal class GetValueFromSheet : Action
	{
		[SerializeField]
		private SheetName m_sheetName;

		[SerializeField]
		private string m_param1;

		[SerializeField]
		private string m_param2;

		private GetSheetValueBase m_sheetValue;

		public SharedFloat m_sharedValue;

		public override void OnAwake()
		{
			// The reader keeps this model, so the value is looked up fresh on each update.
			EnemyModel component = base.GetComponent<EnemyModel>();
			if (this.m_sheetName == SheetName.EnemyAI)
			{
				this.m_sheetValue = new GetValueFromEnemyAi(this.m_param1, this.m_param2, component);
			}
			else if (this.m_sheetName == SheetName.Skill)
			{
				this.m_sheetValue = new GetValueFromSkill(this.m_param1, this.m_param2, component);
			}
		}

		public override TaskStatus OnUpdate()
		{
			this.m_sharedValue.Value = this.m_sheetValue.GetValue();
			return TaskStatus.Success;
		}
	}
}
