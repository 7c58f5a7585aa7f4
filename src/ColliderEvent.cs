/*
 * Records only the kind of the most recent trigger or collision callback in m_ColliderType. The
 * other collider and the contact data are not kept, and no method shown here reads
 * m_EventHandleObj.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class ColliderEvent : MonoBehaviour
{
	public enum ColliderEventType
	{
		T_None,
		T_TrigEnter,
		T_TrigStay,
		T_TrigExit,
		T_CollEnter,
		T_CollStay,
		T_CollExit
	}

	/// <summary>
	/// Starts as T_None, and each Unity callback overwrites it, so a reader only sees the last
	/// event type, not a sequence of events.
	/// </summary>
	public ColliderEvent.ColliderEventType m_ColliderType;

	public GameObject m_EventHandleObj;

	private void Awake()
	{
	}

	public void OnTriggerEnter(Collider other)
	{
		this.m_ColliderType = ColliderEvent.ColliderEventType.T_TrigEnter;
	}

	public void OnTriggerExit(Collider other)
	{
		this.m_ColliderType = ColliderEvent.ColliderEventType.T_TrigExit;
	}

	public void OnTriggerStay(Collider other)
	{
		this.m_ColliderType = ColliderEvent.ColliderEventType.T_TrigStay;
	}

	public void OnCollisionEnter(Collision collisionInfo)
	{
		this.m_ColliderType = ColliderEvent.ColliderEventType.T_CollEnter;
	}

	public void OnCollisionExit(Collision collisionInfo)
	{
		this.m_ColliderType = ColliderEvent.ColliderEventType.T_CollExit;
	}

	public void OnCollisionStay(Collision collisionInfo)
	{
		this.m_ColliderType = ColliderEvent.ColliderEventType.T_CollStay;
	}
}
