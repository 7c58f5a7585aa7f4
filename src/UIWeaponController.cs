/*
 * Shows the selected weapon model in the UI. It spins steadily until the player drags it, turns
 * with the pointer's horizontal movement while dragged, and resumes spinning when the drag ends.
 * Its scale is chosen from WeaponDataManager's current index at Awake and on each WEAPONUIREFRESH
 * event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIWeaponController : MonoBehaviour
{
	private bool m_isAutoRotate = true;

	private Vector2 m_lastpoint;
	private Vector3 m_rotation;
	private GameObject m_gameobject;

	private void Awake()
	{
		m_rotation = Vector3.zero;
		m_gameobject = gameObject;
		transform.localPosition = new Vector3(-12, transform.localPosition.y, transform.localPosition.z);
		SetUiWeaponScale();
	}

	private void Update()
	{
		if (m_isAutoRotate)
		{
			// Spins only while no drag is active. The angle is scaled by deltaTime, so the speed
			// does not depend on frame rate.
			transform.RotateAroundLocal(Vector3.up * 90, 1f * Time.deltaTime);
		}
	}

	private void OnEnable()
	{
		vp_GlobalEventReturn<GameObject>.Register("GetUIWeapon", GetUIWeapon);
		vp_GlobalEvent.Register(EventName.WEAPONUIREFRESH, SetUiWeaponScale);
	}

	private void OnDisable()
	{
		vp_GlobalEventReturn<GameObject>.Unregister("GetUIWeapon", GetUIWeapon);
		vp_GlobalEvent.Unregister(EventName.WEAPONUIREFRESH, SetUiWeaponScale);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		m_lastpoint = eventData.position;
		m_isAutoRotate = false;
	}

	public void OnDrag(PointerEventData eventData)
	{
		m_isAutoRotate = false;
		// The drag turns the model about local Z by one degree per pixel of horizontal pointer
		// movement, reversed in sign.
		m_rotation.z = m_lastpoint.x - eventData.position.x;
		transform.Rotate(m_rotation);
		m_lastpoint.x = eventData.position.x;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		m_isAutoRotate = true;
	}

	private GameObject GetUIWeapon()
	{
		return m_gameobject;
	}

	public void SetUiWeaponScale()
	{
		// Indices 9 through 16 and any index not listed leave the current scale unchanged.
		switch (WeaponDataManager.instance.m_currentDataIndex)
		{
			case 0:
				transform.localScale = new Vector3(9, 9, 9);
				break;
			case 1:
			case 2:
				transform.localScale = new Vector3(8, 8, 8);
				break;
			case 3:
				transform.localScale = new Vector3(9, 9, 9);
				break;
			case 4:
				transform.localScale = new Vector3(8, 8, 8);
				break;
			case 5:
				transform.localScale = new Vector3(6, 6, 6);
				break;
			case 6:
			case 7:
			case 8:
				transform.localScale = new Vector3(7, 7, 7);
				break;
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
				break;
			case 17:
				transform.localScale = new Vector3(9, 9, 9);
				break;
			default: break;
		}
	}
}
