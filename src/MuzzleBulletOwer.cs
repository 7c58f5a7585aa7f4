/*
 * Answers the global FIREOBJ return event with this object's transform for as long as the object
 * exists. It registers in Awake and unregisters in OnDestroy.
 */
using UnityEngine;

public class MuzzleBulletOwer : MonoBehaviour
{
	private Transform m_transform;

	private void Awake()
	{
		vp_GlobalEventReturn<Transform>.Register(EventName.FIREOBJ, new vp_GlobalCallbackReturn<Transform>(this.GetBulletOwer));
	}

	private void Start()
	{
		// The transform is cached in Start, so the event returns null if it is raised between
		// Awake and Start.
		this.m_transform = base.transform;
	}

	private void OnDestroy()
	{
		// A new delegate wrapping the same instance method compares equal to the registered one,
		// so this removes the original registration.
		vp_GlobalEventReturn<Transform>.Unregister(EventName.FIREOBJ, new vp_GlobalCallbackReturn<Transform>(this.GetBulletOwer));
	}

	private Transform GetBulletOwer()
	{
		return this.m_transform;
	}
}
