/*
 * Prepares a patrol route for the enemy. OnStart resets the AI state, sets up the agent and
 * empties the shared point list m_allTarget. OnUpdate then fails until the enemy reports Loaded;
 * at that point it fills the list from scene objects and enables the Animator. SetNextPoint and
 * IsLastPoint rely on the list and on m_lastTarget built here.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/Bust")]
	public class PointInit : Action
	{
		private NavMeshAgent m_agent;

		private EnemyModel m_enemyModel;

		private SharedVec3List m_allPoints;

		public override void OnAwake()
		{
			this.m_enemyModel = base.GetComponent<EnemyModel>();
			this.m_agent = base.GetComponent<NavMeshAgent>();
		}

		public override void OnStart()
		{
			base.Owner.SetVariableValue("m_aiState", 0);
			this.m_agent.speed = this.m_enemyModel.Enemy_speed;
			// A small radius for the agent, independent of the model.
			this.m_agent.radius = 0.1f;
			this.m_allPoints = (base.Owner.GetVariable("m_allTarget") as SharedVec3List);
			// Clearing on every start forces the list to be rebuilt from the scene.
			this.m_allPoints.Value.Clear();
		}

		public override TaskStatus OnUpdate()
		{
			if (this.m_enemyModel.Loaded)
			{
				this.InitAllPoints();
				this.m_enemyModel.Animator.enabled = true;
				return TaskStatus.Success;
			}
			return TaskStatus.Failure;
		}

		/// <summary>
		/// Fills the list only while it is empty, so repeated successful updates do not duplicate
		/// points.
		/// </summary>
		private void InitAllPoints()
		{
			if (this.m_allPoints.Value.Count == 0)
			{
				string[] attack_pos = this.m_enemyModel.attack_pos;
				for (int i = 0; i < attack_pos.Length; i++)
				{
					// Object names are the prefix plus each attack_pos entry, so "3" becomes
					// "blindage_3".
					string name = string.Format("{0}{1}", "blindage_", attack_pos[i]);
					GameObject gameObject = GameObject.Find(name);
					if (gameObject != null)
					{
						Vector3 item = gameObject.transform.position;
						this.m_allPoints.Value.Add(item);
					}
					else
					{
						// Missing objects are logged and skipped. The list keeps the attack_pos
						// order with any gaps removed.
						LogSystem.Logger.LogError(name.ToString() + " is null");
					}
				}
				// The last collected point becomes the end marker that IsLastPoint compares
				// against.
				base.Owner.SetVariableValue("m_lastTarget", this.m_allPoints.Value[this.m_allPoints.Value.Count - 1]);
			}
		}
	}
}
