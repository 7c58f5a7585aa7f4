/*
 * Prepares an enemy for its first move: OnStart resets tree timers and ammo, and OnUpdate, once
 * the model is loaded, builds cover points from the enemy's attack positions and picks the next
 * point to go to. Each named blindage yields three points behind it (centre, left, right), stored
 * in "m_allTarget" and mapped to their Blindage record in "m_allTargetDic". The next target is
 * picked at random among the first blindage's points not yet listed in the global
 * "m_allNextTarget", and is then added there so later runs of this task exclude it. OnStart must
 * run before OnUpdate because it fetches and clears the shared collections.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy")]
	public class SetAiAllTarget : Action
	{
		/// <summary>
		/// Number of points generated per blindage; the switch below only gives distinct offsets
		/// for indices 0 to 2.
		/// </summary>
		private int m_blindCount = 3;

		/// <summary>
		/// Distance behind the blindage, along its local back axis, at which every point is placed.
		/// </summary>
		private float m_back_distance = 1.5f;

		private float m_distance = 1.5f;

		private SharedDicVec3 m_dicVec3;

		private SharedVec3List m_allTarget;

		private SharedVec3List m_allNextTarget;

		private List<Vector3> m_firstTargets;

		private NavMeshAgent m_agent;

		private EnemyModel m_enemyModel;

		public override void OnAwake()
		{
			m_enemyModel = GetComponent<EnemyModel>();
			m_agent = GetComponent<NavMeshAgent>();
		}

		public override void OnStart()
		{
			m_agent.speed = m_enemyModel.Enemy_speed;
			m_agent.radius = 0.1f;
			m_allNextTarget = (SharedVec3List)GlobalVariables.Instance.GetVariable("m_allNextTarget");
			m_allTarget = (SharedVec3List)base.Owner.GetVariable("m_allTarget");
			// Clearing both collections lets GetAllTarget rebuild them, since it returns early
			// whenever the list already holds points.
			m_allTarget.Value.Clear();
			m_dicVec3 = (SharedDicVec3)base.Owner.GetVariable("m_allTargetDic");
			m_dicVec3.Value.Clear();
			base.Owner.SetVariableValue("m_aiState", (object)0);
			// Starts each run with a full magazine, taken from the weapon data.
			base.Owner.SetVariableValue("m_currentBulletCount", (object)(int)m_enemyModel.WeaponData.Weapon_magazine_size);
			base.Owner.SetVariableValue("m_aiTime", (object)0f);
			base.Owner.SetVariableValue("m_cdTime", (object)0f);
			base.Owner.SetVariableValue("m_aniTime", (object)0f);
		}

		public override TaskStatus OnUpdate()
		{
			TaskStatus result;
			// Fails until the model reports Loaded, so the tree can retry on a later tick.
			if (m_enemyModel.Loaded)
			{
				GetAllTarget();
				GetNextTarget();
				((Behaviour)m_enemyModel.Animator).enabled = true;
				result = TaskStatus.Success;
			}
			else
			{
				result = TaskStatus.Failure;
			}
			return result;
		}

		private void GetAllTarget()
		{
			// Recreated on every call, so when the target list is already filled this stays empty
			// and GetNextTarget falls back to the first stored point.
			m_firstTargets = new List<Vector3>();
			if (m_allTarget.Value.Count != 0)
			{
				return;
			}
			string[] attack_pos = m_enemyModel.attack_pos;
			for (int i = 0; i < attack_pos.Length; i++)
			{
				// On the second-to-last position, the last point added so far, which is the
				// right-hand point of the previous blindage, is saved as "m_lastTarget". Example:
				// with 4 positions, at i = 2 it holds the right point of position 1; with 1 or 2
				// positions it is never set.
				if (i > 0 && i == attack_pos.Length - 2)
				{
					Vector3 value = m_allTarget.Value[m_allTarget.Value.Count - 1];
					base.Owner.SetVariableValue("m_lastTarget", (object)value);
				}
				string text = $"{"blindage_"}{attack_pos[i]}";
				Transform transform = EnemyBornManager.Instance.Blindage.Find(text);
				for (int j = 0; j < m_blindCount; j++)
				{
					Vector3 a;
					switch (j)
					{
					case 0:
						a = Vector3.zero;
						break;
					case 1:
						a = Vector3.left * m_distance;
						break;
					case 2:
						a = Vector3.right * m_distance;
						break;
					default:
						a = Vector3.zero;
						break;
					}
					if ((Object)transform == (Object)null)
					{
						LogSystem.Logger.Log((object)("can not find " + text));
					}
					// The offset is rotated by the blindage's rotation, so back, left and right
					// follow its facing; e.g. j = 1 gives 1.5 units behind and 1.5 to its local
					// left.
					Vector3 vector = ((Component)transform).transform.position + ((Component)transform).transform.rotation * (Vector3.back * m_back_distance + a);
					m_allTarget.Value.Add(vector);
					Blindage blindage = default(Blindage);
					blindage.name = text;
					blindage.layer = ((Component)transform).gameObject.layer;
					blindage.point = j;
					Blindage value2 = blindage;
					// Dictionary.Add throws on a duplicate key, so every generated point has to be
					// distinct.
					m_dicVec3.Value.Add(vector, value2);
					// Only the points of the first attack position are candidates for the initial
					// target.
					if (i == 0)
					{
						m_firstTargets.Add(vector);
					}
				}
			}
		}

		private void GetNextTarget()
		{
			if (m_allTarget.Value.Count >= 1)
			{
				List<Vector3> otherTarget = GetOtherTarget();
				Vector3 value = Utility.RandomObject(otherTarget);
				// RandomObject is called before this count check; when no free candidate remains,
				// whatever it returned is replaced by the first stored point.
				if (otherTarget.Count <= 0)
				{
					value = m_allTarget.Value[0];
				}
				base.Owner.SetVariableValue("m_nextTarget", (object)value);
				// Removing before adding means this step never adds a second copy, and the point
				// ends up at the end of the shared list.
				m_allNextTarget.Value.Remove(value);
				m_allNextTarget.Value.Add(value);
				m_enemyModel.NextTarget = value;
			}
		}

		/// <summary>
		/// Returns a copy of the first-position points minus every point already listed in the
		/// global "m_allNextTarget"; List.Remove drops one matching copy per listed point.
		/// </summary>
		private List<Vector3> GetOtherTarget()
		{
			List<Vector3> list = new List<Vector3>();
			foreach (Vector3 firstTarget in m_firstTargets)
			{
				list.Add(firstTarget);
			}
			foreach (Vector3 value in m_allNextTarget.Value)
			{
				list.Remove(value);
			}
			return list;
		}
	}
}
