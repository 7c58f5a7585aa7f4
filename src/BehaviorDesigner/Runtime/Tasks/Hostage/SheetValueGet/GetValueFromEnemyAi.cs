/*
 * Reads a float from the enemy's AI data, using m_param1 as the field name.
 */
namespace BehaviorDesigner.Runtime.Tasks.Hostage.SheetValueGet
{
	internal class GetValueFromEnemyAi : GetSheetValueBase
	{
		public GetValueFromEnemyAi(string param1, string param2, EnemyModel enemy) : base(param1, param2, enemy)
		{
		}

		public override float GetValue()
		{
			return this.m_enemyModel.GetAiFloatValue(this.m_param1);
		}
	}
}
