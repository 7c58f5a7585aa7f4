/*
 * Drives the reload button for the player's three weapon slots. It tracks a magazine limit and a
 * remaining-round count for each slot, enables the button only while the active magazine is below
 * its limit, and runs the timed reload display. Other code reaches it through global events:
 * REFRESHBULLETNUM refills the active slot, GETCURRENTBULLET reads the count, and UIADDBULLET
 * starts a reload whose Invoke callback ends it. Start must run before these handlers, since it
 * fills both slot arrays and looks up the crosshair, effect, grenade, crouch and BattleUIManager
 * objects the other methods use.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;

public class AddBulletButtonPress : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// True when the active magazine is below its limit. It gates addBullet and mirrors the Button
    /// component's enabled flag.
    /// </summary>
    bool m_canAddBullet;
    public bool m_isAddBullet;
    ObscuredFloat m_updateTime;
    Transform m_standCrossHair;
    Transform m_addBulletEffect;
    public Image m_addBulletProgress;
    Text m_addBulletText;
    CrouchButtonPress m_crouchPress;
    ThrowGrenades m_throwGrenades1;
    ThrowGrenades m_throwGrenades2;
    ObscuredInt m_maxBullet;
    ObscuredInt m_currentBullet;
    /// <summary>
    /// Per-slot arrays indexed 0–2 by ChangeWeapon.EN_WeaponTakeType. m_maxBullet and
    /// m_currentBullet hold the active slot's values, which are written back to m_curBulletArr only
    /// on a weapon change.
    /// </summary>
    int[] m_maxBulletArr = new int[3];
    int[] m_curBulletArr = new int[3];
    ChangeWeapon.EN_WeaponTakeType m_curBulletType;
    /// <summary>
    /// Last colour picked by setBulletStatus, kept so SetButtonStatus can restore the dim or full
    /// alpha after the button is shown again.
    /// </summary>
    Color m_showColor;
    Image m_iSelectImage;
    bool m_isShowButton = true;
    bool m_IsButtonSelect = true;

    BattleUIManager m_BattleUIManager;
    PlayerData m_playerData;

    void Awake()
    {
        // Subscribing in Awake lets events sent from other objects' Start calls reach this
        // instance. OnDestroy removes the same three handlers.
        vp_GlobalEventReturn<ObscuredInt>.Register(EventName.GETCURRENTBULLET, getCurrentBullet);
        vp_GlobalEvent.Register(EventName.REFRESHBULLETNUM, refreshBulletNum);

        vp_GlobalEvent<int>.Register(EventName.UIADDBULLET, UIAddBullet);
    }

    void OnDestroy()
    {
        vp_GlobalEventReturn<ObscuredInt>.Unregister(EventName.GETCURRENTBULLET, getCurrentBullet);
        vp_GlobalEvent.Unregister(EventName.REFRESHBULLETNUM, refreshBulletNum);

        vp_GlobalEvent<int>.Unregister(EventName.UIADDBULLET, UIAddBullet);
    }

    // Use this for initialization
    void Start()
    {
        m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        Transform joystick = GameObject.Find("joyStickControl").transform;

        // In the first rookie guide level before guide step 18, every slot gets 999 rounds.
        // Otherwise each slot takes its weapon's magazine size.
        if(GlobalData.CurModeType == EN_MODETYPE.E_RookieGuide && GlobalData.levelNum == 1 && GuideManager.Instance().GetCurrentID() < 18)
        {
            for (int j = 0; j < 3; j++)
            {
                m_maxBulletArr[j] = 999;
            }
        }
        else
        {
            for (int j = 0; j < 3; j++)
            {
                m_maxBulletArr[j] = (int)PlayerDataManager.GetInstance().m_weaponData[j].Weapon_magazine_size; 
            }
        }
        // Slot 0 starts active, and every slot starts full.
        m_maxBullet = m_maxBulletArr[0];
        m_currentBullet = m_maxBullet;
        for (int i = 0; i < 3; i++)
        {
            m_curBulletArr[i] = m_maxBulletArr[i];
        }
        m_isAddBullet = false;
        m_canAddBullet = false;
        setBulletStatus(m_canAddBullet);
        m_standCrossHair = joystick.Find("Crosshair/CrouchCrosshair/crossHairImage");
        m_addBulletEffect = joystick.Find("addBulletEffect/addBulletEffectImage");
        m_addBulletProgress = m_addBulletEffect.transform.Find("addbullet_progress").gameObject.GetComponent<Image>();
        m_addBulletText = m_addBulletEffect.transform.Find("addbullet_text").gameObject.GetComponent<Text>();

        m_iSelectImage = transform.Find("SelectImage").GetComponent<Image>();

        m_throwGrenades1 = joystick.Find("itemManager/item_1").GetComponent<ThrowGrenades>();
        m_throwGrenades2 = joystick.Find("itemManager/item_2").GetComponent<ThrowGrenades>();
        m_crouchPress = joystick.Find("crouchButton").GetComponent<CrouchButtonPress>();
        m_BattleUIManager = joystick.GetComponent<BattleUIManager>();
        // With every slot full, this disables the reload button.
        updateBulletNum();

        if (LevelLockManager.Instance().GetInterfaceIsLock(1))
        {
            SetButtonStatus(false);
        }
        else
        {
            SetButtonStatus(true);
        }
    }

    private void FixedUpdate()
    {
        // In FixedUpdate, Unity's Time.deltaTime returns the fixed step, so the progress timer
        // still advances in game seconds.
        if (m_isAddBullet)
        {
            addBulletProgressAction();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A hidden button does nothing here except the BattleUIManager notification, which runs on
        // every click.
        if (m_isShowButton)
        {
            addBullet();
            // Clicking while another ammo choice is selected sends a slot-0 reload clip event and
            // marks this button selected.
            if (!m_IsButtonSelect)
            {
                vp_GlobalEvent<int>.Send(EventName.RELOADCLIP, 0);
                SelectBullet(true);
            }
        }
        m_BattleUIManager.CommonBulletClick();
    }

    public void SelectBullet(bool _select)
    {
        m_IsButtonSelect = _select;
        if (m_IsButtonSelect)
        {
            // Alpha 1 shows the selection frame and alpha 0 hides it, while the object stays
            // active.
            m_iSelectImage.color = new Color(1, 1, 1, 1);
        }
        else {
            {
                m_iSelectImage.color = new Color(1, 1, 1, 0);
            }
        }

    }

    public void addBullet()
    {
        if (m_canAddBullet)
        {
            // No reload request is sent while either grenade slot reports a grenade in hand.
            if (!m_throwGrenades1.GetIsCatchGrenades() && !m_throwGrenades2.GetIsCatchGrenades())
            {
                vp_GlobalEvent<int>.Send("GUIDE_FINISH", 9);
                vp_GlobalEvent<int>.Send(EventName.RELOADCLIP, 0);
            }
        }
    }

    void UIAddBullet(int _type)
    {
        // Type 0 is a refill: the button is disabled and addBulletSurcess runs after the weapon's
        // reload speed in seconds. Type 1 plays the same display but calls ReloadBulletSucess,
        // which leaves the round counts unchanged. Other values are ignored.
        if (_type == 0)
        {
            m_crouchPress.playerCrouch();
            setBulletStatus(false);
            m_isAddBullet = true;
            m_standCrossHair.gameObject.SetActive(false);
            m_addBulletEffect.gameObject.SetActive(true);
            // This is read from the current weapon data, the same value addBulletProgressAction
            // divides by, so the bar reaches full around when the Invoke fires.
            float _reloadDelayTime = m_playerData.WeaponData.Weapon_reload_speed;
            Invoke("addBulletSurcess", _reloadDelayTime);
        }
        else if (_type == 1)
        {
            m_crouchPress.playerCrouch();

            m_isAddBullet = true;
            m_standCrossHair.gameObject.SetActive(false);
            m_addBulletEffect.gameObject.SetActive(true);
            float _reloadDelayTime = m_playerData.WeaponData.Weapon_reload_speed;
            Invoke("ReloadBulletSucess", _reloadDelayTime);
        }

    }

    void ReloadBulletSucess()
    {
        // Resetting the timer lets the next reload's progress start from zero.
        m_isAddBullet = false;
        m_updateTime = 0;
        // The crosshair image is shown only while crouched.
        if (m_crouchPress.getCrouchStatus())
        {
            m_standCrossHair.gameObject.SetActive(true);
        }
        else
        {
            m_standCrossHair.gameObject.SetActive(false);
        }
        m_addBulletEffect.gameObject.SetActive(false);
        m_addBulletProgress.fillAmount = 0;
        // Calls BattleUIManager.ChangeWeapon; the stored round counts are left as they were.
        m_BattleUIManager.ChangeWeapon();
    }


    public void cancelAddBullet()
    {
    }

    void addBulletProgressAction()
    {
        float _reloadDelayTime = m_playerData.WeaponData.Weapon_reload_speed;
        m_updateTime += Time.deltaTime;
        // Mathf.Lerp clamps its factor to 0–1, so the fill is the elapsed fraction. With a 2 s
        // reload, after 0.5 s the fill is 0.25 and the text reads "1.5".
        float progress = (float)Mathf.Lerp(0, 1, (float)m_updateTime / _reloadDelayTime);
        m_addBulletProgress.fillAmount = progress;
        m_addBulletText.text = (_reloadDelayTime - m_updateTime).ToString("f1");
    }

    public void setCurrentBullet(ObscuredInt bulletNum)
    {
        m_currentBullet = bulletNum;
        updateBulletNum();
    }

    /// <summary>
    /// Refreshes BattleUIManager first, then enables the button only while rounds are below the
    /// active limit.
    /// </summary>
    void updateBulletNum()
    {
        m_BattleUIManager.ChangeWeapon();
        if (m_currentBullet==m_maxBullet)
        {
            setBulletStatus(false);
        }
        else
        {
            setBulletStatus(true);
        }
    }

    /// <summary>
    /// A true argument means a reload is possible: the Button component is enabled and drawn at
    /// full alpha. False disables it and dims it to 0.3. While the button is hidden its image stays
    /// transparent, but m_showColor still records the chosen alpha.
    /// </summary>
    public void setBulletStatus(bool isFull)
    {
        m_canAddBullet = isFull;
        GetComponent<Button>().enabled = m_canAddBullet;
        if (m_canAddBullet)
        {
            m_showColor = new Color(1, 1, 1, 1);
        }
        else
        {
            m_showColor = new Color(1,1,1, 0.3f);
        }

         if (m_isShowButton)
        {
            GetComponent<Image>().color = m_showColor;
            return;
        }
        GetComponent<Image>().color = new Color(1, 1, 1, 0);
    }

    public void addBulletSurcess()
    {
        vp_GlobalEvent<int>.Send("GUIDE_START", 3);
        // Refilling to the limit goes through updateBulletNum, which disables the button again
        // until rounds are spent.
        setCurrentBullet(m_maxBullet);
        m_isAddBullet = false;
        m_updateTime = 0;
        if (m_crouchPress.getCrouchStatus())
        {
            m_standCrossHair.gameObject.SetActive(true);
        }
        else
        {
            m_standCrossHair.gameObject.SetActive(false);
        }
        m_addBulletEffect.gameObject.SetActive(false);
        m_addBulletProgress.fillAmount = 0;
    }

    /// <summary>
    /// Example: slot 0 holds 12 of 30 rounds. Switching to slot 1 stores 12 in m_curBulletArr[0]
    /// and loads slot 1's saved count and limit, so returning to slot 0 restores 12. weaponType
    /// must be 0–2, or the array access throws.
    /// </summary>
    public void changeWeaponBullet(int weaponType)
    {
        m_curBulletArr[(int)m_curBulletType] = m_currentBullet;
        m_curBulletType = (ChangeWeapon.EN_WeaponTakeType)weaponType;

        m_maxBullet = m_maxBulletArr[weaponType];
        m_currentBullet = m_curBulletArr[weaponType];

        updateBulletNum();
    }

    void refreshBulletNum()
    {
        // Sets only the active slot's limit, stored in m_maxBulletArr so a weapon switch keeps it.
        m_maxBullet = (int)m_playerData.WeaponData.Weapon_magazine_size;
        // The current count is reset to the new limit, so a refresh always refills the active
        // magazine.
        m_maxBulletArr[(int)m_curBulletType] = m_maxBullet;
        m_currentBullet = m_maxBullet;
        updateBulletNum();
    }

    /// <summary>
    /// Returned to senders of GETCURRENTBULLET.
    /// </summary>
    public ObscuredInt getCurrentBullet()
    {
        return m_currentBullet;
    }

    public bool getAddBulletStatus()
    {
        return m_isAddBullet;
    }

    /// <summary>
    /// Hiding sets the button non-interactable and makes it and its selection frame transparent.
    /// Showing restores m_showColor on both, so the frame takes the current availability alpha
    /// rather than its selection state.
    /// </summary>
    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        Color _showColor;
        if (m_isShowButton)
        {
            _showColor = m_showColor;
        }
        else
        {
            _showColor = new Color(1, 1, 1, 0);
        }
        GetComponent<Button>().interactable = buttonStatus;
        GetComponent<Image>().color = _showColor;
        m_iSelectImage.color = _showColor;
    }
}
