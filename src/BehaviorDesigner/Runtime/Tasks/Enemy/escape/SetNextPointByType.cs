/*
 * Chooses the next escape point from the shared list m_allTarget. It first narrows the list by
 * container type, then picks an index by point type relative to the current target's position in
 * the narrowed list. The result is written to m_nextTarget and to EnemyModel.NextTarget. The
 * bounce mode also reads and flips the tree variable NextPointDir.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Enemy.escape
{
	[TaskCategory("Enemy/escape")]
	public class SetNextPointByType : Action
	{
		private SharedVec3List m_allTarget;

		private SharedVector3 m_nextTarget;

		private EnemyModel m_enemyModel;

		private SharedInt m_PointDir;

		[SerializeField]
		public SetNextPointByType.PointContainerType m_PointContainerType;

		[SerializeField]
		public SetNextPointByType.PointType m_nextPointType;

		/// <summary>
		/// Scratch list that is rebuilt on every call.
		/// </summary>
		private List<Vector3> m_allTargetByType = new List<Vector3>();

		public override void OnAwake()
		{
			this.m_allTarget = (base.Owner.GetVariable("m_allTarget") as SharedVec3List);
			this.m_nextTarget = (base.Owner.GetVariable("m_nextTarget") as SharedVector3);
			this.m_PointDir = (base.Owner.GetVariable("NextPointDir") as SharedInt);
			this.m_enemyModel = base.GetComponent<EnemyModel>();
		}

		public override TaskStatus OnUpdate()
		{
			this.GetNextPoint();
			return TaskStatus.Success;
		}

		private void GetNextPoint()
		{
			int num = 0;
			// Example with 5 points: T_All keeps indexes 0–4, T_ExceptFirst 1–4, T_ExceptLast 0–3
			// and T_ExceptFL 1–3.
			this.m_allTargetByType.Clear();
			switch (this.m_PointContainerType)
			{
			case SetNextPointByType.PointContainerType.T_All:
				for (int i = 0; i < this.m_allTarget.Value.Count; i++)
				{
					this.m_allTargetByType.Add(this.m_allTarget.Value[i]);
				}
				break;
			case SetNextPointByType.PointContainerType.T_ExceptFirst:
				for (int j = 1; j < this.m_allTarget.Value.Count; j++)
				{
					this.m_allTargetByType.Add(this.m_allTarget.Value[j]);
				}
				break;
			case SetNextPointByType.PointContainerType.T_ExceptLast:
				for (int k = 0; k < this.m_allTarget.Value.Count - 1; k++)
				{
					this.m_allTargetByType.Add(this.m_allTarget.Value[k]);
				}
				break;
			case SetNextPointByType.PointContainerType.T_ExceptFL:
				for (int l = 1; l < this.m_allTarget.Value.Count - 1; l++)
				{
					this.m_allTargetByType.Add(this.m_allTarget.Value[l]);
				}
				break;
			}
			// The index refers to the narrowed list. It is -1 when the current target is excluded
			// or absent, such as the first point under T_ExceptFirst.
			num = this.m_allTargetByType.IndexOf(this.m_nextTarget.Value);
			switch (this.m_nextPointType)
			{
			case SetNextPointByType.PointType.T_First:
				num = 0;
				break;
			case SetNextPointByType.PointType.T_Last:
				num = this.m_allTargetByType.Count - 1;
				break;
			case SetNextPointByType.PointType.T_OrderDown:
				// Moves down one step and stops at 0. From 2 it goes to 1, and from 0 or -1 it
				// goes to 0.
				num = ((num - 1 <= 0) ? 0 : (num - 1));
				break;
			case SetNextPointByType.PointType.T_OrderUp:
				// Moves up one step and stops at the last index. From -1 it goes to 0.
				num++;
				if (num > this.m_allTargetByType.Count - 1)
				{
					num = this.m_allTargetByType.Count - 1;
				}
				break;
			case SetNextPointByType.PointType.T_OrderLoopUp:
				// Moves up one step and wraps past the end to 0.
				num++;
				if (num > this.m_allTargetByType.Count - 1)
				{
					num = 0;
				}
				break;
			case SetNextPointByType.PointType.T_OrderLoopDown:
				// Moves down one step and wraps below 0 to the last index. From -1 it also goes to
				// the last index.
				num--;
				if (num < 0)
				{
					num = this.m_allTargetByType.Count - 1;
				}
				break;
			case SetNextPointByType.PointType.T_OrderUpAndDowm:
				// A positive NextPointDir moves forward and any other value moves backward. At
				// either end the index jumps to the opposite end and the direction's sign flips.
				// Example with 3 points, direction +1 and index 2: the index becomes 0 and the
				// direction -1.
				if (this.m_PointDir.Value > 0)
				{
					if (num + 1 < this.m_allTargetByType.Count)
					{
						num++;
					}
					else
					{
						num = 0;
						base.Owner.SetVariableValue("NextPointDir", this.m_PointDir.Value * -1);
					}
				}
				else if (num - 1 >= 0)
				{
					num--;
				}
				else
				{
					num = this.m_allTargetByType.Count - 1;
					base.Owner.SetVariableValue("NextPointDir", this.m_PointDir.Value * -1);
				}
				break;
			case SetNextPointByType.PointType.T_Random:
				// With fewer than two points, no different index exists, so index 0 is used.
				if (this.m_allTargetByType.Count < 2)
				{
					num = 0;
				}
				else
				{
					int randomIndex = UnityEngine.Random.Range(0, this.m_allTargetByType.Count);
					// Redraws until the index differs from the current one. When the current index
					// is -1, the first draw is kept.
					while (randomIndex == num)
					{
						randomIndex = UnityEngine.Random.Range(0, this.m_allTargetByType.Count);
					}
					num = randomIndex;
				}
				break;
			}
			// Catches any negative index left over, for example T_Last on an empty list or an
			// unmatched target under T_OrderDown.
			if (num < 0)
			{
				num = 0;
			}
			this.m_nextTarget.Value = this.m_allTargetByType[num];
			base.Owner.SetVariableValue("m_nextTarget", this.m_nextTarget.Value);
			this.m_enemyModel.NextTarget = this.m_nextTarget.Value;
		}

		public enum PointContainerType
		{
			T_All,
			T_ExceptFirst,
			T_ExceptLast,
			T_ExceptFL
		}

		public enum PointType
		{
			T_OrderUp,
			T_OrderDown,
			T_OrderLoopUp,
			T_OrderLoopDown,
			T_OrderUpAndDowm,
			T_Random,
			T_First,
			T_Last
		}
	}
}
