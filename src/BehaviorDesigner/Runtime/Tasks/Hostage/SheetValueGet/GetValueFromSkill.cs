/*
 * Two-step lookup: m_param1 names an AI field holding a skill id, and m_param2 names the field
 * read from that skill.
 */
namespace BehaviorDesigner.Runtime.Tasks.Hostage.SheetValueGet
{
	internal class GetValueFromSkill : GetSheetValueBase
	{
		public GetValueFromSkill(string param1, string param2, EnemyModel enemy) : base(param1, param2, enemy)
		{
		}

		public override float GetValue()
		{
			string aiStrValue = this.m_enemyModel.GetAiStrValue(this.m_param1);
			return this.m_enemyModel.GetSkillFloatValue(aiStrValue, this.m_param2);
		}
	}
}
