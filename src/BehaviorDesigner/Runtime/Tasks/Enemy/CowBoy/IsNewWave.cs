/*
 * Condition that succeeds once each time EnemyBornManager.LastWave rises above the wave recorded
 * in the tree variable m_wave.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy.CowBoy
{
	[TaskCategory("Enemy")]
	public class IsNewWave : Conditional
	{
		private SharedInt m_wave = 0;

		public override void OnAwake()
		{
			this.m_wave = (base.Owner.GetVariable("m_wave") as SharedInt);
			// Seeds the variable with the current wave, so the wave already running when the task
			// wakes does not count as new.
			base.Owner.SetVariableValue("m_wave", EnemyBornManager.LastWave);
		}

		public override TaskStatus OnUpdate()
		{
			TaskStatus result;
			if (this.m_wave.Value < EnemyBornManager.LastWave)
			{
				// Records the new wave. Example: with 2 stored and LastWave at 3, the task
				// succeeds and stores 3. The next tick compares 3 with 3 and fails.
				base.Owner.SetVariableValue("m_wave", EnemyBornManager.LastWave);
				result = TaskStatus.Success;
			}
			else
			{
				result = TaskStatus.Failure;
			}
			return result;
		}
	}
}
