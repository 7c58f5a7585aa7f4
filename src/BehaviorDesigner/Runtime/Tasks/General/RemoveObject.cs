/*
 * Destroys the game object that runs this tree and reports success. Unity carries out the destroy
 * after the current update loop.
 */
using System;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.General
{
	[TaskCategory("General")]
	public class RemoveObject : Action
	{
		public override void OnAwake()
		{
		}

		public override TaskStatus OnUpdate()
		{
			UnityEngine.Object.Destroy(this.gameObject, 0f);
			return TaskStatus.Success;
		}
	}
}
