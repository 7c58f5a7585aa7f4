/*
 * Turns a hostage's kidnap and the kidnapper's death into AI states. A WHOKIDNAP event with state
 * 2 records the kidnapper, sets m_aiState to 2 and starts listening for the kidnapper's death.
 * That death then sets m_aiState to 3 and closes the countdown named after the kidnapper.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Hostage
{
	[TaskCategory("Surrender")]
	public class SurrenderInit : Action
	{
		private EnemyModel m_kidnapModel;

		private EnemyModel m_enemyModel;

		public override void OnAwake()
		{
			this.m_enemyModel = base.GetComponent<EnemyModel>();
			this.m_kidnapModel = null;
			// Listening starts at wake time, so kidnap events are caught even before this task
			// first runs.
			vp_TargetEvent<EnemyModel, int>.Register(this.m_enemyModel, EventName.WHOKIDNAP, new Action<EnemyModel, int>(this.OnKidNap));
		}

		public override void OnStart()
		{
			SharedGameObject sharedGameObject = base.Owner.GetVariable("KidnapGO") as SharedGameObject;
			// On every task start, the kidnapper is reset from the KidnapGO variable.
			this.m_kidnapModel = sharedGameObject.Value.GetComponent<EnemyModel>();
		}

		private void OnKidNap(EnemyModel model, int state)
		{
			// Other kidnap states are ignored and the listener stays registered.
			if (state == 2)
			{
				this.m_kidnapModel = model;
				vp_TargetEvent<EnemyModel>.Register(this.m_kidnapModel, EventName.ENEMYDEAD, new Action<EnemyModel>(this.OnEnemyDead));
				base.Owner.SetVariableValue("m_aiState", state);
				// Stops listening once the kidnap is recorded, so later events cannot replace the
				// kidnapper.
				vp_TargetEvent<EnemyModel, int>.Unregister(this.m_enemyModel, EventName.WHOKIDNAP, new Action<EnemyModel, int>(this.OnKidNap));
			}
		}

		private void OnEnemyDead(EnemyModel model)
		{
			// State 3 marks the kidnapper's death for the tree.
			base.Owner.SetVariableValue("m_aiState", 3);
			CountDownCtrl.Instance.Close(this.m_kidnapModel.name);
			vp_TargetEvent<EnemyModel>.Unregister(this.m_kidnapModel, EventName.ENEMYDEAD, new Action<EnemyModel>(this.OnEnemyDead));
			// Drops both listeners, so neither handler fires again after the kidnapper dies.
			vp_TargetEvent<EnemyModel, int>.Unregister(this.m_enemyModel, EventName.WHOKIDNAP, new Action<EnemyModel, int>(this.OnKidNap));
		}
	}
}
