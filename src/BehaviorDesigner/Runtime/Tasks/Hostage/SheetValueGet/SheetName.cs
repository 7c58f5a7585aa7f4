namespace BehaviorDesigner.Runtime.Tasks.Hostage.SheetValueGet
{
	/// <summary>
	/// The sheet GetValueFromSheet reads: the enemyAI or the skill table.
	/// </summary>
	public enum SheetName
	{
		EnemyAI,
		Skill,
	}
}
