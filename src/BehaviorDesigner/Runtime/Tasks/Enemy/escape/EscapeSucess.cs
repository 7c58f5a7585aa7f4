using System;
namespace BehaviorDesigner.Runtime.Tasks.Enemy.escape
{
	/// <summary>
	/// Reports to the model that this enemy has escaped.
	/// </summary>
	[TaskCategory("Enemy/escape")]
	public class EscapeSucess : Action
	{
		private EnemyModel m_enemyModel;

		public override void OnAwake()
		{
			this.m_enemyModel = base.GetComponent<EnemyModel>();
		}

		public override TaskStatus OnUpdate()
		{
			this.m_enemyModel.EscapeSucess();
			return TaskStatus.Success;
		}
	}
}
