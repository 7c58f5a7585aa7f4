/*
 * Plants a bomb on the enemy and ties it to an on-screen countdown keyed by the enemy's name. When
 * the countdown starts, the bomb flashes, and when time runs out, it explodes. If the enemy dies
 * first, Close hides the bomb, closes the countdown and drops the death listener.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/Bust")]
	public class PlantBomb : Action
	{
		private EnemyModel m_model;

		private BombModel m_bombModel;

		private GameObject m_tempGo;

		private CountDownView m_view;

		public override void OnAwake()
		{
			this.m_model = base.GetComponent<EnemyModel>();
		}

		/// <summary>
		/// Death handler. It acts on the stored m_model and m_bombModel, not on the model argument.
		/// </summary>
		private void Close(EnemyModel model)
		{
			this.m_bombModel.gameObject.SetActive(false);
			// The countdown is closed by name, matching the name passed to Create.
			CountDownCtrl.Instance.Close(this.m_model.name);
			// Unregisters so the handler runs at most once per registration.
			vp_TargetEvent<EnemyModel>.Unregister(this.m_model, EventName.ENEMYDEAD, new Action<EnemyModel>(this.Close));
		}

		public override TaskStatus OnUpdate()
		{
			// Item_power and the hit point position are passed to the countdown view.
			this.m_view = CountDownCtrl.Instance.Create(this.m_model.Item_power, this.m_model.HitPoint.transform.position, this.m_model.name);
			this.m_tempGo = Resources.Load<GameObject>("actor/common/Bomb");
			this.m_tempGo = UnityEngine.Object.Instantiate<GameObject>(this.m_tempGo);
			// The bomb is placed at the first body point of the enemy.
			this.m_tempGo.transform.position = this.m_model.BodyPoint[0].transform.position;
			this.m_bombModel = this.m_tempGo.GetComponent<BombModel>();
			this.m_bombModel.SetModel(this.m_model);
			// Countdown events drive the bomb's visuals, so the bomb needs no timer of its own.
			this.m_view.m_onTimeStart += new System.Action(this.m_bombModel.OpenFlash);
			this.m_view.m_onTimeover += new System.Action(this.m_bombModel.OpenExplode);
			vp_TargetEvent<EnemyModel>.Register(this.m_model, EventName.ENEMYDEAD, new Action<EnemyModel>(this.Close));
			return TaskStatus.Success;
		}
	}
}
