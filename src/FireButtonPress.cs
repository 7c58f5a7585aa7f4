/*
 * Turns presses on the on-screen fire button into actions, chosen by what the player holds and
 * does: throwing with a grenade-type item, standing up from a crouch, or shooting the current
 * weapon from normal or special ammo. On pointer down, Fire runs once. For carbine and autocannon
 * it then repeats through InvokeRepeating at the weapon's fire rate until pointer up or a
 * GIVEUPFIRE or BUTTONFIREUP event cancels it. Start finds the sibling UI scripts by path under
 * "joyStickControl", so it must run before any press. Sniper shots schedule snipeCloseDelay to
 * close the scope after the last round, and an empty magazine starts a reload through the
 * add-bullet script.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FireButtonPress : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IDragHandler {

	AddBulletButtonPress m_addBulletScript;
	SpecialBulletButtonPress m_SpecialBullet;
	BattleUIManager m_BattleUIManager;
	CrouchButtonPress m_crouchScript;
	ThrowGrenades m_throwGrenades1;
	ThrowGrenades m_throwGrenades2;
	Transform m_crouchCrossHair;
	Transform m_fireCrossHair;
	Transform m_fireCrossHairImg;
	Transform m_snipeCrossHair;
	ChangeWeapon m_weaponManager;
	FPSCameraController m_fpsCameraControl;
    /// <summary>
    /// Seconds between the last sniper round and snipeCloseDelay closing the scope; sniper taps are
    /// ignored for this long.
    /// </summary>
    float closeSnipeTime = 0.75f;
    /// <summary>
    /// Set when an event cancels firing, so the next OnPointerUp skips its own cancel and FireUp
    /// call; pointer down and that pointer up clear it.
    /// </summary>
    private bool m_isGiveFire = false;
    /// <summary>
    /// Written by SetButtonStatus; while false, pointer down, pointer up and drag do nothing.
    /// </summary>
    private bool m_isShowButton = true;
	/// <summary>
	/// Cleared before snipeCloseDelay is scheduled; snipeCloseDelay does its work only while this
	/// is still false when it runs.
	/// </summary>
	public bool m_isChangeWP = false;
	/// <summary>
	/// True for 0.8 s after a second-item grenade throw; meanwhile a crouched tap skips the
	/// stand-up branch and falls through to the shooting branch.
	/// </summary>
	private bool m_fireDelay = false;

    private void Awake() 
    {
        vp_GlobalEvent.Register(EventName.GIVEUPFIRE, GiveFire);
        vp_GlobalEvent.Register(EventName.BUTTONFIREUP, GiveUpFireUI);
    }
    private void OnDestroy() 
    {
        vp_GlobalEvent.Unregister(EventName.GIVEUPFIRE, GiveFire);
        vp_GlobalEvent.Unregister(EventName.BUTTONFIREUP, GiveUpFireUI);
    }

	PlayerData m_playerdata;
    void Start () 
	{
		Transform bottomUi = GameObject.Find("joyStickControl").transform;
		m_addBulletScript = bottomUi.Find("addBulletButton").GetComponent<AddBulletButtonPress> ();
		m_SpecialBullet = bottomUi.Find("ReloadSpecialBullet").GetComponent<SpecialBulletButtonPress> ();
		m_crouchScript = bottomUi.Find("crouchButton").GetComponent<CrouchButtonPress> ();
		m_throwGrenades1 = bottomUi.Find("itemManager/item_1").GetComponent<ThrowGrenades>();
		m_throwGrenades2 = bottomUi.Find("itemManager/item_2").GetComponent<ThrowGrenades>();
		m_BattleUIManager = bottomUi.GetComponent<BattleUIManager> ();
		m_crouchCrossHair = bottomUi.Find ("Crosshair/CrouchCrosshair/crossHairImage");
		m_fireCrossHair = bottomUi.Find ("Crosshair/FireCrosshair");
		m_fireCrossHairImg = bottomUi.Find ("Crosshair/FireCrosshair/CrosshairImage");
		m_snipeCrossHair = bottomUi.Find ("Crosshair/snipeCrossHair/snipeCrossHairImage");
		m_weaponManager = bottomUi.Find ("wp_change").GetComponent<ChangeWeapon>();
		m_fpsCameraControl = GameObject.Find("Main Camera").GetComponent<FPSCameraController>();

        // Interface lock index 1 decides whether the button starts hidden and non-interactive.
        if (LevelLockManager.Instance().GetInterfaceIsLock(1))
        {
            SetButtonStatus(false);
        }
        else
        {
            SetButtonStatus(true);
        }

		// Cached for the fire-rate lookup; OnPointerDown asks again if this is still null.
		m_playerdata = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
    }

    public void Fire()
    {
        if (m_addBulletScript.getAddBulletStatus() == true)
        {
            return;
        }
        if (vp_GlobalEventReturn<bool>.Send(EventName.RUNSTATE) == false)
        {
		// Priority order: first item, second item, leave crouch, shoot. The first item fires with
		// no delay; the second sends its sight point and starts the 0.8 s delay.
		if (m_throwGrenades1.GetIsCatchGrenades()) 
		{
			vp_GlobalEvent.Send(EventName.RPG_FIRE);
		}
		else if (m_throwGrenades2.GetIsCatchGrenades ()) 
		{
			vp_GlobalEvent<Vector3>.Send (EventName.GRENADE_FIRE, m_throwGrenades2.m_crossHairSight.GetSightPoint());
			m_fireDelay = true;
			Invoke ("startFireDelay", 0.8f);
		}
        else if (m_crouchScript.getCrouchStatus () && m_fireDelay == false) 
		{
			vp_GlobalEvent<bool>.Send (EventName.CROUCH, false);
			m_crouchScript.setCrouchStatus (false);
			m_crouchCrossHair.gameObject.SetActive (false);
			switch(m_weaponManager.GetCurWeaponType()) 
			{
			case ChangeWeapon.EN_WeaponTakeType.e_Carbine:
				m_fireCrossHairImg.gameObject.SetActive(true);
				break;
			case ChangeWeapon.EN_WeaponTakeType.e_Autocannons:
				m_fireCrossHairImg.gameObject.SetActive(true);
				break;
			}
        }
        else if (m_addBulletScript.getCurrentBullet() > 0 && m_addBulletScript.getAddBulletStatus() == false && m_fpsCameraControl.m_ChangeCamera == false)
        {
		switch(m_weaponManager.GetCurWeaponType()) 
		{
		case ChangeWeapon.EN_WeaponTakeType.e_Carbine:
		case ChangeWeapon.EN_WeaponTakeType.e_Autocannons:
			// Special ammo is spent through Shoot(0); if none is left afterwards, return skips the
			// FIRE event and the final reload check. Otherwise one normal round is taken.
			if( m_SpecialBullet.GetIsLoadSpecialBullet())
			{
				if(m_SpecialBullet)
				{
					m_SpecialBullet.Shoot(0);
					if((int)m_SpecialBullet.CurBulletnum <= 0)
					{
						return;
					}
				}
			} 
			else if(m_addBulletScript)
			{
				m_addBulletScript.setCurrentBullet((int)m_addBulletScript.getCurrentBullet() - 1);
				m_addBulletScript.setBulletStatus(true);
			}
			vp_GlobalEvent.Send(EventName.FIRE);
			m_BattleUIManager.Fire();
			m_fireCrossHair.GetComponent<FireCrosshairEffect>().FireEffect();
			break;
		case ChangeWeapon.EN_WeaponTakeType.e_Snipe:
			// Taps are ignored while a scope close is pending, so no sniper shot goes out during
			// the close delay.
			if (IsInvoking (("snipeCloseDelay"))) {
				return;
			}
			if( m_SpecialBullet.GetIsLoadSpecialBullet())
			{
				if(m_SpecialBullet)
				{
					// This is checked before Shoot, so a count of 1 means this is the last special
					// round and the scope close is scheduled.
					if((int)m_SpecialBullet.CurBulletnum <= 1)
					{
						m_isChangeWP = false;
						Invoke("snipeCloseDelay", closeSnipeTime);
					}
					m_SpecialBullet.Shoot(0.75f);
				}
			}
			else
			{
				// Example: with 1 round left the count drops to 0 and the scope closes 0.75 s
				// later; with 5 rounds it just drops to 4.
				if((int)m_addBulletScript.getCurrentBullet() <= 1)
				{
					m_isChangeWP = false;
					m_addBulletScript.setCurrentBullet((int)m_addBulletScript.getCurrentBullet() - 1);
					Invoke("snipeCloseDelay", closeSnipeTime);
				}
				else
				{
					m_addBulletScript.setCurrentBullet((int)m_addBulletScript.getCurrentBullet() - 1);
				}
			}
			m_BattleUIManager.Fire();
			vp_GlobalEvent.Send(EventName.FIRE);
			break;
		}
        }
        }
        // Runs after every branch, including while running. When a scope close is pending,
        // snipeCloseDelay repeats this check itself once the scope is closed.
        if ((int)m_addBulletScript.getCurrentBullet() <= 0 
			&& m_addBulletScript.getAddBulletStatus() == false 
			&& IsInvoking("snipeCloseDelay") == false)
        {
            m_addBulletScript.addBullet();
        }
    }

	void startFireDelay()
	{
		m_fireDelay = false;
	}

	/// <summary>
	/// Restores the crouch crosshair, hides the sniper sight, closes the scope and shows the player
	/// model, then reloads if the magazine is empty.
	/// </summary>
	void snipeCloseDelay()
	{
		if( m_isChangeWP == false) 
		{
			m_addBulletScript.setBulletStatus (true);
			m_crouchCrossHair.gameObject.SetActive (true);
			m_snipeCrossHair.gameObject.SetActive (false);
			vp_GlobalEvent<bool>.Send (EventName.OPENSNIPEGLASS, false);
			vp_GlobalEvent<bool>.Send (EventName.SHOWPLAYER, true);
			if ((int)m_addBulletScript.getCurrentBullet () <= 0 
				&& m_addBulletScript.getAddBulletStatus () == false)
			{
				m_addBulletScript.addBullet ();
			}
		}
	}

    /// <summary>
    /// Called by HPProgressUpdate when HP reaches zero; resets the crosshairs to the crouch view.
    /// </summary>
    public void playerDie()
    {
		m_crouchCrossHair.gameObject.SetActive (true);
		m_snipeCrossHair.gameObject.SetActive (false);
		m_fireCrossHairImg.gameObject.SetActive(false);
	}

    public void FireUp()
    {
        if (m_addBulletScript.getAddBulletStatus() == true)
        {
            return;
        }
        if (vp_GlobalEventReturn<bool>.Send(EventName.RUNSTATE))
        {
            return;
        }
		if (m_crouchScript.getCrouchStatus ()) 
		{
			return;
		}
		if (m_addBulletScript.getCurrentBullet() <= 0 || m_addBulletScript.getAddBulletStatus () == true)
        {
            return;
        }
        vp_GlobalEvent.Send(EventName.FIREUP);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Cleared first so a stale give-up flag cannot swallow the pointer-up that ends this
        // press.
        m_isGiveFire = false;
        if (m_isShowButton == false)
        {
            return;
        }
		vp_GlobalEvent<int>.Send("GUIDE_FINISH", 13);
		if (m_weaponManager.GetCurWeaponType () == ChangeWeapon.EN_WeaponTakeType.e_Carbine 
			|| m_weaponManager.GetCurWeaponType () == ChangeWeapon.EN_WeaponTakeType.e_Autocannons) 
		{
			if (m_playerdata == null)
			{
				m_playerdata = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
			}
			// The interval is one over the fire rate. Example: rate 10 gives a repeat every 0.1 s,
			// starting 0.1 s after the immediate Fire call below.
			InvokeRepeating ("Fire", 0.1f, 1f / (float)m_playerdata.WeaponData.Weapon_fire_rate);
		}
        Fire();
    }
    /// <summary>
    /// Cancels repeat fire without sending FIREUP; GiveFire below also runs FireUp.
    /// </summary>
    private void GiveUpFireUI()
    {
        m_isGiveFire = true;
        CancelInvoke("Fire");
    }
    private void GiveFire()
    {
        m_isGiveFire = true;
        CancelInvoke("Fire");
        FireUp();
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // A pointer-up after a forced give-up only clears the flag, because firing was already
        // stopped.
        if (m_isGiveFire)
        {
            m_isGiveFire = false;
            return;
        }
        if (m_isShowButton == false)
        {
            return;
        }
		if (m_weaponManager.GetCurWeaponType () == ChangeWeapon.EN_WeaponTakeType.e_Carbine 
			|| m_weaponManager.GetCurWeaponType () == ChangeWeapon.EN_WeaponTakeType.e_Autocannons) 
		{
			CancelInvoke ("Fire");
		}
        FireUp();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (m_isShowButton == false)
        {
            return;
        }
        // Dragging across the fire button turns the camera.
        vp_GlobalEvent.Send(EventName.CAMERAMOVE);
    }

    public  void SetButtonStatus( bool buttonStatus)
    {
        m_isShowButton = buttonStatus;  
        Color showColor;
        if (m_isShowButton == true)
        {
            showColor = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            showColor = new Color(1f, 1f, 1f, 0f);
        }
        GetComponent<UnityEngine.UI.Button>().interactable = buttonStatus;
        GetComponent<UnityEngine.UI.Image>().color = showColor;
    }
}
