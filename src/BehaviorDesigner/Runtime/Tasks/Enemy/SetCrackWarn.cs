/*
 * Prepares a ground-crack attack: it plays the m_effId effect at the enemy target root after
 * m_delay, then stores a path in the tree from this enemy's position ("m_from") to a point ahead
 * of the target ("m_to"). Fails when the game mode has no target root.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Nightmare.Effect;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/KingShield")]
	internal class SetCrackWarn : Action
	{
		[SerializeField]
		private string m_effId;

		[SerializeField]
		private float m_delay;

		private EnemyModel m_enemyModel;

		private GameObject m_warnObj;

		public override void OnStart()
		{
			m_enemyModel = GetComponent<EnemyModel>();
		}

		public override TaskStatus OnUpdate()
		{
			Transform enemyTargetRoot = GameModeManager.Instance.GetEnemyTargetRoot();
			if ((Object)enemyTargetRoot != (Object)null)
			{
				PlayEffectView.Play(m_effId, m_delay, enemyTargetRoot, Quaternion.identity);
				string value = ((SharedString)base.Owner.GetVariable("m_curSkillId")).Value;
				float skillFloatValue = m_enemyModel.GetSkillFloatValue(value, "param_4");
				// The distance ahead comes from param_4 of the current skill; e.g. 3 places "m_to"
				// three units along the target's forward.
				Vector3 value2 = enemyTargetRoot.position + enemyTargetRoot.forward * skillFloatValue;
				base.Owner.SetVariableValue("m_to", (object)value2);
				base.Owner.SetVariableValue("m_from", (object)transform.position);
				return TaskStatus.Success;
			}
			return TaskStatus.Failure;
		}
	}
}
