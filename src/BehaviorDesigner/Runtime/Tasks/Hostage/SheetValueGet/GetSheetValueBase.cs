/*
 * Base for reading one value from an enemy's data sheets. It holds two parameter names and the
 * enemy model, and GetValue returns 0 unless overridden.
 */
namespace BehaviorDesigner.Runtime.Tasks.Hostage.SheetValueGet
{
	internal class GetSheetValueBase
	{
		protected string m_param1;

		protected string m_param2;

		protected EnemyModel m_enemyModel;

		public GetSheetValueBase(string param1, string param2, EnemyModel enemy)
		{
			this.m_param1 = param1;
			this.m_param2 = param2;
			this.m_enemyModel = enemy;
		}

		public virtual float GetValue()
		{
			return 0f;
		}
	}
}
