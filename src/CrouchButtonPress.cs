/*
 * Drives the battle HUD's crouch button. Its state m_isCrouch starts true and is set true again by
 * RESURGENCE and UICROUCH; while true, the Button component is disabled and the image is drawn at
 * 0.3 alpha. A click sends CROUCH only when the state is false. UICROUCH swaps the current
 * weapon's crosshair for the crouch crosshair. A locked level interface hides the button and makes
 * it non-interactive.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class CrouchButtonPress : MonoBehaviour, IPointerClickHandler
{
    private bool m_isCrouch;
    private Transform m_crouchCrossHair;
    private Transform m_fireCrossHair;
    private Transform m_snipeCrossHair;
    private Transform m_addBulletEffect;
    private bool m_isShowButton = true;//button是否显示
    private ChangeWeapon m_weaponManager;
    private Color m_showColor;

    void Awake()
    {
        vp_GlobalEvent.Register(EventName.RESURGENCE,EventResurgence);
        vp_GlobalEvent.Register(EventName.UICROUCH, UICrouch);               

    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.RESURGENCE, EventResurgence);
        vp_GlobalEvent.Unregister(EventName.UICROUCH, UICrouch);
    }

	// Use this for initialization
	void Start ()
    {
        m_isCrouch = true;
        // This must run before SetButtonStatus below, which reuses m_showColor; until set, that
        // field is the default Color with alpha 0.
        setCrouchStatus(m_isCrouch);
        Transform joystickControl = GameObject.Find("joyStickControl").transform;
        m_addBulletEffect = joystickControl.Find("addBulletEffect/addBulletEffectImage");
        m_crouchCrossHair = joystickControl.Find("Crosshair/CrouchCrosshair/crossHairImage");
        m_fireCrossHair = joystickControl.Find("Crosshair/FireCrosshair/CrosshairImage");
        m_snipeCrossHair = joystickControl.Find("Crosshair/snipeCrossHair/snipeCrossHairImage");
        m_weaponManager = joystickControl.Find("wp_change").GetComponent<ChangeWeapon>();

        if (LevelLockManager.Instance().GetInterfaceIsLock(1))
        {
            SetButtonStatus(false);
        }
        else
        {
            SetButtonStatus(true);
        }

	}

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks are ignored while the object is inactive in the hierarchy or the button is
        // hidden.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (m_isShowButton)
        {
            playerCrouch();
        }

    }

    public void setCrouchStatus(bool isCrouch)
    {
        m_isCrouch = isCrouch;
        // Button.enabled follows the crouch state here, while interactable follows visibility in
        // SetButtonStatus.
        GetComponent<Button>().enabled = !m_isCrouch;
        if (m_isCrouch)
        {
            m_showColor = new Color(1f, 1f, 1f, 0.3f);
        }
        else
        {
            m_showColor = new Color(1f, 1f, 1f, 1f);
        }
        if (m_isShowButton)
        {
            GetComponent<Image>().color = m_showColor;
        }
        else
        {
            GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        }
    }

    void EventResurgence()
    {
        setCrouchStatus(true);
    }
    public bool getCrouchStatus()
    {
        return m_isCrouch;
    }

    public void playerCrouch()
    {
        // The guide start event is sent on every click, crouched or not.
        vp_GlobalEvent<int>.Send("GUIDE_START", 42);
        if (!m_isCrouch)
        {
            vp_GlobalEvent<bool>.Send(EventName.CROUCH, true);
        }
    }

    void UICrouch()
    {
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 8);
        setCrouchStatus(true);
        changeCrossCircle();
    }

    public void changeCrossCircle()
    {
        // The crouch crosshair isn't shown while the add-bullet effect is active.
        if (!m_addBulletEffect.gameObject.activeSelf)
        {
            m_crouchCrossHair.gameObject.SetActive(true);
        }

        // Only the current weapon's crosshair is hidden; the sniper case also closes the scope.
        switch (m_weaponManager.GetCurWeaponType())
        {
            case ChangeWeapon.EN_WeaponTakeType.e_Carbine:
                m_fireCrossHair.gameObject.SetActive(false);
                break;
            case ChangeWeapon.EN_WeaponTakeType.e_Snipe:
                m_snipeCrossHair.gameObject.SetActive(false);
                vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, false);
                break;
            case ChangeWeapon.EN_WeaponTakeType.e_Autocannons:
                m_fireCrossHair.gameObject.SetActive(false);
                break;
        }
        
    }

    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        Color color;
        if (m_isShowButton)
        {
            color = m_showColor;
        }
        else
        {
            // A hidden button is drawn fully transparent whatever the crouch colour is.
            color = new Color(1f, 1f, 1f, 0f);
        }
        GetComponent<Button>().interactable = buttonStatus;
        GetComponent<Image>().color = color;
    }
}
