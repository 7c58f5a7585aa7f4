/*
 * Spawns a fire bomb in the enemy's hand when the task starts and configures its damage from the
 * current skill. The bomb is stored on EnemyModel.m_FireBomb, which AcFireFireBomb later reads in
 * order to throw it. All of the work happens in OnStart, and OnUpdate only reports success.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy.CowBoy
{
	[TaskCategory("Enemy/CowBoy")]
	public class AcCreateFireBomb : Action
	{
		[SerializeField]
		private string m_param = "param_4";

		private EnemyModel m_enemyModel;

		private FireBomb m_FireBomb;

		[SerializeField]
		private string m_itemParam;

		/// <summary>
		/// Name of the bone searched for under the enemy; the bomb spawns at its position.
		/// </summary>
		[SerializeField]
		private string m_hangName = "Bip001 R Hand";

		private Transform m_rhand;

		public override void OnAwake()
		{
			this.m_enemyModel = base.GetComponent<EnemyModel>();
			// The bone is found once at wake time rather than on every start.
			this.m_rhand = this.GetHangPoint(base.transform);
		}

		public override void OnStart()
		{
			// Spawns at the hand position and then takes the enemy's facing, so the bomb points
			// the way the enemy looks.
			this.m_enemyModel.m_FireBomb = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMYFIREBOMB, this.m_rhand.position, Quaternion.identity);
			this.m_enemyModel.m_FireBomb.transform.forward = this.m_enemyModel.transform.forward;
			this.m_FireBomb = this.m_enemyModel.m_FireBomb.GetComponent<FireBomb>();
			// The FireBomb component is added if the spawned prefab lacks one, so the init call
			// below always has a target.
			if (this.m_FireBomb == null)
			{
				this.m_FireBomb = this.m_enemyModel.m_FireBomb.AddComponent<FireBomb>();
			}
			ItemUseData itemUseData = new ItemUseData();
			SharedString sharedString = base.Owner.GetVariable("m_curSkillId") as SharedString;
			float skillFloatValue = this.m_enemyModel.GetSkillFloatValue(sharedString.Value, this.m_itemParam);
			// The skill value is a float and is converted to text to form the id. For example, 3f
			// becomes "3".
			itemUseData.LoadDataById(skillFloatValue.ToString());
			// Both damage bounds are scaled by Item_power. For example, 10–20 with a power of 1.5
			// becomes 15–30.
			itemUseData.Item_damage_lower *= this.m_enemyModel.Item_power;
			itemUseData.Item_damage_upper *= this.m_enemyModel.Item_power;
			float skillFloatValue2 = this.m_enemyModel.GetSkillFloatValue(sharedString.Value, this.m_param);
			this.m_FireBomb.initFireBomb(this.m_rhand.gameObject, DamageInfo.DamageType.EnemyFireGround, itemUseData, skillFloatValue2);
		}

		public override TaskStatus OnUpdate()
		{
			return TaskStatus.Success;
		}

		/// <summary>
		/// Depth-first search that checks each child before descending into it and returns the
		/// first transform whose name matches m_hangName. It returns null if no match is found.
		/// </summary>
		private Transform GetHangPoint(Transform root)
		{
			int childCount = root.childCount;
			for (int i = 0; i < childCount; i++)
			{
				Transform child = root.GetChild(i);
				if (string.Equals(this.m_hangName, child.name))
				{
					return child;
				}
				Transform hangPoint = this.GetHangPoint(child);
				if (hangPoint != null)
				{
					return hangPoint;
				}
			}
			return null;
		}
	}
}
