/*
 * Pairs a trigger volume with a Cannon, records which layer the cannon should target, and removes
 * a leaving object from the cannon's target list. The match is made between the root of the
 * exiting collider and each listed target, by instance ID.
 */
using UnityEngine;

public class CannonScan : MonoBehaviour
{
	public GameObject m_CannonObj;

	private Cannon m_cannon;

	public int m_CannonTargetType;

	private void Awake()
	{
		if (this.m_CannonObj)
		{
			this.m_cannon = this.m_CannonObj.GetComponent<Cannon>();
		}
	}

	private void OnDestroy()
	{
	}

	private void Start()
	{
		// An Enemy-layer cannon targets Police and a Police-layer cannon targets Enemy; any other
		// layer leaves m_CannonTargetType at its serialized value.
		if (this.m_cannon.CannonType == Layers.Enemy)
		{
			this.m_CannonTargetType = Layers.Police;
		}
		else if (this.m_cannon.CannonType == Layers.Police)
		{
			this.m_CannonTargetType = Layers.Enemy;
		}
	}

	public void OnTriggerEnter(Collider other)
	{
	}

	public void OnTriggerExit(Collider other)
	{
		if (this.m_cannon.m_AllTargets.Count > 0)
		{
			for (int i = 0; i < this.m_cannon.m_AllTargets.Count; i++)
			{
				// Compares root GameObjects, so a child collider of an enemy still matches that
				// enemy's entry in the list.
				if (this.m_cannon.m_AllTargets[i] != null && ColliderCache.Instance.GetRoot(other.gameObject).GetInstanceID() == this.m_cannon.m_AllTargets[i].gameObject.GetInstanceID())
				{
					this.m_cannon.m_AllTargets.RemoveAt(i);
				}
			}
		}
	}

	public void OnTriggerStay(Collider other)
	{
	}
}
