/*
 * Looks up the scene objects named BossPos and CameraPos once when the task wakes. Each update
 * copies their transforms into the two shared transform variables for other tasks to read.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/Common")]
	public class CamAcConfig : Action
	{
		[SerializeField]
		private SharedTransform m_BossTra;

		[SerializeField]
		private SharedTransform m_CameraTra;

		private GameObject m_Boss;

		private GameObject m_Camera;

		public override void OnAwake()
		{
			this.m_Boss = GameObject.Find("BossPos");
			// A missing object is only logged. Its shared variable is then never written, and the
			// task still succeeds.
			if (this.m_Boss == null)
			{
				LogSystem.Logger.LogWarning("BossPos is null !");
			}
			this.m_Camera = GameObject.Find("CameraPos");
			if (this.m_Camera == null)
			{
				LogSystem.Logger.LogWarning("CameraPos is null !");
			}
		}

		public override TaskStatus OnUpdate()
		{
			// Unity's object truth test is false for null or destroyed objects, so a missing point
			// is skipped rather than dereferenced.
			if (this.m_Boss)
			{
				this.m_BossTra.SetValue(this.m_Boss.transform);
			}
			if (this.m_Camera)
			{
				this.m_CameraTra.SetValue(this.m_Camera.transform);
			}
			return TaskStatus.Success;
		}
	}
}
