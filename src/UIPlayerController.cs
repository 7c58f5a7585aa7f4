/*
 * Controls the player model shown in the menus. A horizontal drag spins it about Y, and global
 * events switch its animator between idle and aim and swap the displayed gun. Two other events
 * tween it with DOTween between its start placement and a fixed equip-screen placement. Start must
 * follow Awake, which finds the PlayerGun placeholder whose transform the weapon swap copies
 * before hiding it. Other code fetches this object through the GetUIPlayer return event.
 */
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIPlayerController : MonoBehaviour
{
	private GameObject m_UIplayerGun;
	private GameObject m_gameobject;
	private GameObject m_gun;
	private Animator m_animator;
	private Vector2 m_lastpoint;
	private Vector3 m_rotation;

	/// <summary>
	/// Animator integer parameter for the pose: 0 is idle and 1 is aim.
	/// </summary>
	private string str_UIPlayerState = "State";
	private int m_state_Idle = 0;
	private int m_state_Aim = 1;

	private void Awake()
	{
		m_rotation = Vector3.zero;
		vp_GlobalEvent.Register(EventName.WEAPONEQUIPCHANGE, ChangeUIPlayerWeapon);
		vp_GlobalEvent.Register("ChangeUIPlayerState", ChangeUIPlayerState);
		vp_GlobalEvent<int>.Register("ChangeUIPlayerStateByID", ChangeUIPlayerState);
		vp_GlobalEventReturn<GameObject>.Register("GetUIPlayer", GetUIPlayer);

		m_gameobject = gameObject;
		m_animator = GetComponent<Animator>();
		m_UIplayerGun = m_gameobject.transform.GetComponentInChildren<PlayerGun>().gameObject;
	}

	private void Start()
	{
		ChangeUIPlayerWeapon();
		InitPlayerModelInfo();
	}

	private void OnDestroy()
	{
		vp_GlobalEvent.Unregister(EventName.WEAPONEQUIPCHANGE, ChangeUIPlayerWeapon);
		vp_GlobalEvent.Unregister("ChangeUIPlayerState", ChangeUIPlayerState);
		vp_GlobalEvent<int>.Unregister("ChangeUIPlayerStateByID", ChangeUIPlayerState);
		vp_GlobalEventReturn<GameObject>.Unregister("GetUIPlayer", GetUIPlayer);
		vp_GlobalEvent.Unregister(EventName.GOTOEQUIPUIMODEL, ChangePlayerModel);
		vp_GlobalEvent.Unregister(EventName.EXITEQUIPMODEL, ResetPlayerModel);
	}

	private GameObject GetUIPlayer()
	{
		return m_gameobject;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		m_lastpoint = eventData.position;
	}

	public void OnDrag(PointerEventData eventData)
	{
		// One degree per pixel of horizontal pointer movement, reversed in sign: a 10 px drag to
		// the right rotates by -10 degrees.
		m_rotation.y = m_lastpoint.x - eventData.position.x;
		m_animator.transform.Rotate(m_rotation);
		m_lastpoint.x = eventData.position.x;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
	}

	public void OnDrop(PointerEventData eventData)
	{
		m_animator.transform.Rotate(m_rotation);
	}

	private void ChangeUIPlayerState()
	{
		// Toggles the pose: aim goes to idle, and anything else goes to aim.
		if (m_animator.GetInteger(str_UIPlayerState) == m_state_Aim)
		{
			ChangeUIPlayerState(m_state_Idle);
			m_rotation.y = 180;
			m_animator.transform.Rotate(m_rotation);
		}
		else
		{
			ChangeUIPlayerState(m_state_Aim);
		}
	}

	private void ChangeUIPlayerState(int _state)
	{
		m_animator.SetInteger(str_UIPlayerState, _state);
		// Entering idle sets local Y rotation to 180, undoing any drag rotation.
		if (_state == m_state_Idle)
		{
			m_rotation.y = 180;
			m_animator.transform.localEulerAngles = m_rotation;
		}
	}

	/// <summary>
	/// 重新写皮肤武器更换
	/// </summary>
	public void ChangeUIPlayerWeapon()
	{
		StringBuilder gunName = new StringBuilder();
		gunName.Append("items/");
		// Only the first weapon entry's model is shown, loaded from Resources under items/.
		gunName.Append(PlayerDataManager.GetInstance().m_weaponData[0].wpn_model);

		// The previous gun is destroyed so that one copy exists. The new one takes the
		// placeholder's parent and local transform, and the placeholder is hidden.
		if (!(m_gun == null))
		{
			Destroy(m_gun);
		}
		m_gun = (Instantiate(Resources.Load(gunName.ToString())) as GameObject);
		m_gun.transform.SetParent(m_UIplayerGun.transform.parent);
		m_gun.transform.localPosition = m_UIplayerGun.transform.localPosition;
		m_gun.transform.localRotation = m_UIplayerGun.transform.localRotation;
		m_gun.transform.localScale = m_UIplayerGun.transform.localScale;
		m_UIplayerGun.SetActive(false);
	}

	//====================界面切换=====================
	private Vector3 m_initPos;
	private Vector3 m_initScale;

	private Vector3 m_targetPos;
	private Vector3 m_targetScale;

	private void InitPlayerModelInfo()
	{
		// The start placement is captured here so ResetPlayerModel can tween back to it.
		m_initPos = transform.localPosition;
		m_initScale = transform.localScale;

		m_targetPos = new Vector3(-230, -380, 691);
		m_targetScale = new Vector3(360f, 360f, 360f);

		// DOComplete finishes any running tween on this transform at once.
		m_gameobject.transform.DOComplete();
	}

	public void ChangePlayerModel()
	{
		// Move and scale take 0.5 s and the turn to Y 180 takes 1 s. ResetPlayerModel restores
		// position and scale but not rotation.
		m_gameobject.transform.DOLocalMove(m_targetPos, 0.5f);
		m_gameobject.transform.DOScale(m_targetScale, 0.5f);
		m_gameobject.transform.DORotate(new Vector3(0, 180, 0), 1f);
	}

	public void ResetPlayerModel()
	{
		m_gameobject.transform.DOLocalMove(m_initPos, 0.5f);
		m_gameobject.transform.DOScale(m_initScale, 0.5f);
	}

	private void OnEnable()
	{
		vp_GlobalEvent.Register(EventName.GOTOEQUIPUIMODEL, ChangePlayerModel);
		vp_GlobalEvent.Register(EventName.EXITEQUIPMODEL, ResetPlayerModel);
	}
}
