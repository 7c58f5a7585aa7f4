/*
 * Drives the special-bullet button: switching between special and common ammo, tracking rounds in
 * the current magazine and spare magazines, reloading, and buying magazines once everything is
 * empty. Start gets PlayerData through GETPLAYERDATA, then runs InitData and InitUI before
 * anything touches the UI, because UpdateUI needs the looked-up Text and BattleUIManager. A click
 * or an empty magazine in Shoot sends RELOADCLIP(1). The answering UIADDBULLET(1) schedules
 * ReloadBulletSucess after reloadSpeed seconds. That method refills the magazine and removes one
 * magazine item through AddObjectManager whenever m_IsReload was set. Spare magazines are the
 * inventory count of the weapon's bullet item, clamped at zero.
 */
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class SpecialBulletButtonPress : BaseButton
{
    public PlayerData m_PlayerData;

    public bool m_IsUseSpecialBullet;
    /// <summary>
    /// Set by SetIsVisiable; while false, clicks are ignored.
    /// </summary>
    private bool m_IsEnable = true;

    // UI
    private Text m_tBulletClipNum;
    private Image m_ibuttonBackImage;
    private Image m_iSelectImage;
    private Button m_BulletButton;

    /// <summary>
    /// Remaining rounds per weapon-take type, indexed by the enum cast to int, so only values 0 to
    /// 2 are valid.
    /// </summary>
    private int[] m_curBulletArr = new int[3];
    private ObscuredInt m_CurBulletnum; //弹夹里还剩的子弹数
    public ObscuredInt m_MaxBulletnum; //弹夹的最大容量
    private ObscuredInt m_BulletClipnum; //剩余多少弹夹
    private ObscuredFloat reloadSpeed;

    /// <summary>
    /// Whether special ammo is selected; it drives the activation effect and SpecialBulletClick.
    /// </summary>
    private bool m_IsLoadSpecialBullet = false;
    public ObscuredInt CurBulletnum
    {
        get { return m_CurBulletnum; }
        set { m_CurBulletnum = value; }
    }
    /// <summary>
    /// When true, the next ReloadBulletSucess refills the magazine and spends a magazine item; when
    /// false it only clears the reload state.
    /// </summary>
    private bool m_IsReload;
    /// <summary>
    /// Blocks Shoot from the moment the magazine empties until ReloadBulletSucess runs.
    /// </summary>
    private bool m_IsReloading;

    private StringBuilder m_BulletNum;
    private BattleUIManager m_BattleUIManager;

    // 换弹时候的按钮条
    private GameObject m_addBulletEffect;
    private Image m_addBulletProgress;
    private Text m_addBulletText;
    //计时器
    private ObscuredFloat m_updateTime = 0.0f;
    /// <summary>
    /// True while a reload timer is pending; clicks are ignored meanwhile.
    /// </summary>
    private bool m_isAddBullet;

    private ChangeWeapon.EN_WeaponTakeType m_curBulletType;

    private GameObject m_SpecialEffect; //刚子弹按钮用的特效

    private Text m_CostText;
    /// <summary>
    /// The cost text returns to this position before each purchase animation.
    /// </summary>
    private Vector3 m_costTextOrgPos;

    void Awake()
    {
        base.Awake();
        vp_GlobalEvent<int>.Register(EventName.UIADDBULLET, this.UIAddBullet);
        vp_GlobalEvent.Register(EventName.BUYSPECIALBULLET, this.BuyBulletSucess);
        vp_GlobalEvent.Register(EventName.UPDATESPECIALBULLET, this.UpdateDataAUI);
        vp_GlobalEvent.Register(EventName.UNUSESPECIALBULLET, this.UnUseSpecialBulletCip);
    }

    /// <summary>
    /// Unregisters the same four handlers Awake registered.
    /// </summary>
    void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.UIADDBULLET, this.UIAddBullet);
        vp_GlobalEvent.Unregister(EventName.BUYSPECIALBULLET, this.BuyBulletSucess);
        vp_GlobalEvent.Unregister(EventName.UNUSESPECIALBULLET, this.UnUseSpecialBulletCip);
        vp_GlobalEvent.Unregister(EventName.UPDATESPECIALBULLET, this.UpdateDataAUI);
    }

    public override void SetIsEnable(bool _isEnabled)
    {
        // Before InitUI has found the Button, this returns without touching colours.
        if (m_BulletButton != null)
        {
            m_BulletButton.interactable = _isEnabled; //禁止响应鼠标事件
        }
        else
        {
            return;
        }
        if (_isEnabled)
        {
            m_tBulletClipNum.color = m_ColorEnable;
            m_ibuttonBackImage.color = m_ColorEnable;
        }
        else
        {
            m_tBulletClipNum.color = m_ColorDisable;
            m_ibuttonBackImage.color = m_ColorDisable;
        }
    }

    public override void SetIsVisiable(bool _IsVisiable)
    {
        // The effect is looked up lazily, so visibility can change before InitUI runs.
        if (m_SpecialEffect == null && GameObject.Find("ef_teshudanjia_jihuo") != null)
        {
            m_SpecialEffect = GameObject.Find("ef_teshudanjia_jihuo");
        }

        if (m_SpecialEffect)
        {
            m_SpecialEffect.SetActive(false);
        }
        m_IsEnable = _IsVisiable;
        base.SetIsVisiable(_IsVisiable);
        // Showing re-enables the normal colours; hiding uses the invisible colour without touching
        // interactable.
        if (_IsVisiable)
        {
            SetIsEnable(_IsVisiable);
        }
        else
        {
            if (m_tBulletClipNum)
            {
                m_tBulletClipNum.color = m_ColorDisVisiable;
            }
            if (m_ibuttonBackImage)
            {
                m_ibuttonBackImage.color = m_ColorDisVisiable;
            }
        }
    }

    void Start()
    {
        m_BulletNum = new StringBuilder();
        // Every later data read dereferences this PlayerData.
        m_PlayerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        m_IsLoadSpecialBullet = false;

        InitData();
        InitUI();
        SetIsEnable(true);
        UpdateUI();

        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);

        // Interface lock 1 hides the button; lock btnId_ReloadSpecialBullet separately tells
        // LevelLockManager whether special reloads are allowed.
        if (LevelLockManager.Instance().GetInterfaceIsLock(1))
        {
            SetIsVisiable(false);
        }
        else
        {
            SetIsVisiable(true);
        }

        if (LevelLockManager.Instance().GetInterfaceIsLock(LevelLockManager.btnId_ReloadSpecialBullet))
        {
            LevelLockManager.Instance().setReloadSpecialBullet(false);
        }
        else
        {
            LevelLockManager.Instance().setReloadSpecialBullet(true);
        }
    }

    /// <summary>
    /// Refreshes reload speed and magazine count after weapon data changes, keeping the current and
    /// maximum rounds.
    /// </summary>
    private void UpdateDataAUI()
    {
        reloadSpeed = m_PlayerData.WeaponData.Weapon_reload_speed;
        m_BulletClipnum = ItemManager.instance.getItemNumById((int)m_PlayerData.WeaponData.BulletItem.item_ID);
        if (m_BulletClipnum < 0)
        {
            m_BulletClipnum = 0;
        }
        m_isAddBullet = false;

        UpdateUI();
    }

    private void BuyBulletSucess()
    {
        GameDefine.ObjectInfo argv;
        argv = new GameDefine.ObjectInfo();
        argv.objectType = GameDefine.EN_ObjectType.ObjectItem;
        argv.objectNum = m_PlayerData.WeaponData.BulletItem.item_number;
        argv.objectId = (int)m_PlayerData.WeaponData.BulletItem.item_ID;
        AddObjectManager.Instance.AddObjectByObjectInfo(argv);
        // Saved first because InitData reads m_CurBulletnum back from this slot, so rounds in the
        // magazine survive the purchase.
        m_curBulletArr[(int)m_curBulletType] = m_CurBulletnum;
        InitData();
        // Read again after the inventory credit so the new magazines show up.
        m_BulletClipnum = ItemManager.instance.getItemNumById((int)m_PlayerData.WeaponData.BulletItem.item_ID);

        UpdateUI();
        if (m_CostText != null)
        {
            m_CostText.transform.position = m_costTextOrgPos;
            m_CostText.color = Color.green;
            m_CostText.text = "-" + m_PlayerData.WeaponData.BulletItem.item_price.ToString();
            m_CostText.gameObject.SetActive(true);

            // The green price text fades out over 1.5 s while drifting upward.
            m_CostText.DOFade(0, 1.5f);
            m_CostText.transform.DOLocalMoveY(m_CostText.transform.position.y + 100, 1.5f);
        }
    }
    /// <summary>
    /// For example, 5 rounds under type 0 and a switch to type 1 that held 12 store 5 in slot 0 and
    /// load 12.
    /// </summary>
    public void SweapBullet(int _type)
    {
        m_curBulletArr[(int)m_curBulletType] = m_CurBulletnum;
        InitData();
        m_CurBulletnum = m_curBulletArr[_type];
        m_curBulletType = (ChangeWeapon.EN_WeaponTakeType)_type;
        UpdateUI();

        m_BattleUIManager.CommonBulletClick();
    }

    /// <summary>
    /// Every object here is found by name and must exist in the scene.
    /// </summary>
    private void InitUI()
    {
        m_ibuttonBackImage = GetComponent<Image>();
        m_BulletButton = GetComponent<Button>();
        m_iSelectImage = transform.Find("SelectImage").GetComponent<Image>();
        m_iSelectImage.color = m_ColorDisVisiable;
        m_tBulletClipNum = transform.Find("bulletClipNum").GetComponent<Text>();

        m_BattleUIManager = GameObject.Find("joyStickControl").GetComponent<BattleUIManager>();
        m_SpecialEffect = GameObject.Find("ef_teshudanjia_jihuo");
        GameObject addBulletEffect = GameObject.Find("addBulletEffect");
        m_addBulletEffect = addBulletEffect.transform.Find("addBulletEffectImage").gameObject;
        m_addBulletProgress = m_addBulletEffect.transform.Find("addbullet_progress").gameObject.GetComponent<Image>();
        m_addBulletText = m_addBulletEffect.transform.Find("addbullet_text").gameObject.GetComponent<Text>();
        m_CostText = GameObject.Find("CostText").GetComponent<Text>();
        if (m_CostText)
        {
            m_CostText.gameObject.SetActive(false);
            m_costTextOrgPos = m_CostText.transform.position;
        }
    }

    private void InitData()
    {
        reloadSpeed = m_PlayerData.WeaponData.Weapon_reload_speed;
        m_MaxBulletnum = (int)m_PlayerData.WeaponData.Weapon_magazine_size;
        m_CurBulletnum = m_curBulletArr[(int)m_curBulletType];
        // A negative inventory count is clamped to zero.
        m_BulletClipnum = ItemManager.instance.getItemNumById((int)m_PlayerData.WeaponData.BulletItem.item_ID);
        if (m_BulletClipnum < 0)
        {
            m_BulletClipnum = 0;
        }
        m_isAddBullet = false;
    }

    /// <summary>
    /// Deselects special ammo; the common-bullet click is passed on only when a ReloadSpecialBullet
    /// object exists.
    /// </summary>
    public void UnUseSpecialBulletCip()
    {
        m_IsLoadSpecialBullet = false;

        UpdateSelectState();

        if (GameObject.Find("ReloadSpecialBullet") != null)
        {
            m_BattleUIManager.CommonBulletClick();
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // Guards run in order: inactive object, hidden button, then a reload already pending.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (!m_IsEnable)
        {
            return;
        }

        if (m_isAddBullet)
        {
            return;
        }

        // Guide step 53 is reported for each click that passes the guards.
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 53);

        if (m_IsLoadSpecialBullet)
        {
            // With special ammo already selected, a click reloads only when the magazine is not
            // full and a spare exists; for example, 3/10 with 2 spares reloads.
            if (m_CurBulletnum < m_MaxBulletnum && m_BulletClipnum > 0)
            {
                m_IsReload = true;
                vp_GlobalEvent<int>.Send(EventName.RELOADCLIP, 1);
                SetIsEnable(false);
            }
        }
        else
        {
            if (m_CurBulletnum > 0 || m_BulletClipnum > 0)
            {
                m_IsReload = false;
                // Selecting special ammo reloads only when the magazine is empty and a spare
                // exists; otherwise it switches using the rounds still loaded.
                if (m_CurBulletnum <= 0 && m_BulletClipnum > 0)
                {
                    m_IsReload = true;
                }
                // This branch is entered only while unselected, so the toggle always selects.
                m_IsLoadSpecialBullet = !m_IsLoadSpecialBullet;
                vp_GlobalEvent<bool>.Send(EventName.RELOADSPECIALCLIP, m_IsLoadSpecialBullet);
                vp_GlobalEvent<int>.Send(EventName.RELOADCLIP, 1);
                SetIsEnable(false);
            }
        }

        UpdateSelectState();
        // With no rounds and no spares, a purchase follows: the buy popup when enabled, otherwise
        // an immediate charge.
        if (m_CurBulletnum <= 0 && m_BulletClipnum <= 0)
        {
            if (PlayerDataManager.GetInstance().IsPopBuyUI)
            {
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_BuybulletBoard, true);
            }
            else
            {
                BuyBullet();
            }
        }
    }

    private void BuyBullet()
    {
        // Charges the item price as a negative money change, then credits the magazines.
        PlayerDataManager.GetInstance().MoneyChange((int)(-(float)m_PlayerData.WeaponData.BulletItem.item_price));

        BuyBulletSucess();
    }

    public void SelectBullet(bool _select)
    {
        m_IsLoadSpecialBullet = _select;

        vp_GlobalEvent<bool>.Send(EventName.RELOADSPECIALCLIP, m_IsLoadSpecialBullet);

        UpdateSelectState();
    }

    public bool GetIsLoadSpecialBullet()
    {
        return m_IsLoadSpecialBullet;
    }

    public void Shoot(float _deley = 0.75f)
    {
        // Ignored unless the weapon reports special ammo loaded and no reload is pending.
        if (!m_PlayerData.WeaponData.m_IsLoadSpecialBullet || m_IsReloading)
        {
            return;
        }
        if (m_CurBulletnum > 0)
        {
            m_CurBulletnum--;
        }

        if (m_CurBulletnum <= 0)
        {
            m_IsReloading = true;
            // Empty magazine with a spare: the reload request goes out after _deley seconds.
            if (m_BulletClipnum > 0)
            {
                m_IsReload = true;
                Invoke("ReloadBulletDelay", _deley);
                SetIsEnable(false);
            }
            else
            {
                // Empty magazine with no spare: it falls back to common ammo, deselects special
                // ammo and still sends the delayed reload request.
                m_BattleUIManager.CommonBulletClick();
                m_IsReload = false;
                Invoke("ReloadBulletDelay", _deley);
                SetIsEnable(false);
                m_ibuttonBackImage.color = m_ColorDisable;
                m_BulletClipnum = 0;
                m_IsLoadSpecialBullet = false;
                vp_GlobalEvent<bool>.Send(EventName.RELOADSPECIALCLIP, m_IsLoadSpecialBullet);
                UpdateSelectState();
            }
        }

        UpdateUI();
    }


    /// <summary>
    /// Invoked by name from Shoot.
    /// </summary>
    private void ReloadBulletDelay()
    {
        vp_GlobalEvent<int>.Send(EventName.RELOADCLIP, 1);
    }

    private void UpdateUI()
    {
        // UpdateBulletNum runs first because it decides the enabled state; UpdateBulletClipNum
        // then reuses the same builder for the displayed magazine count.
        UpdateBulletNum();
        UpdateBulletClipNum();
        UpdateSelectState();
    }

    private void UpdateSelectState()
    {
        if (m_IsLoadSpecialBullet)
        {
            m_BattleUIManager.SpecialBulletClick();
        }

        if (m_SpecialEffect)
        {
            m_SpecialEffect.SetActive(m_IsLoadSpecialBullet);
        }
    }

    private void UpdateBulletNum()
    {
        m_BulletNum.Remove(0, m_BulletNum.Length);
        m_BulletNum.Append(m_CurBulletnum.ToString());
        m_BulletNum.Append("/");
        m_BulletNum.Append(m_MaxBulletnum.ToString());

        // The button stays usable while any rounds or spare magazines remain.
        if (m_CurBulletnum <= 0 && m_BulletClipnum <= 0)
        {
            SetIsEnable(false);
        }
        else
        {
            SetIsEnable(true);
        }
    }

    private void UpdateBulletClipNum()
    {
        m_BulletNum.Remove(0, m_BulletNum.Length);
        m_BulletNum.Append(m_BulletClipnum.ToString());
        m_tBulletClipNum.text = m_BulletNum.ToString();
        if (m_BulletClipnum < 0)
        {
            m_tBulletClipNum.color = m_ColorDisable;
        }
    }

    /// <summary>
    /// Only type 1 is handled here; m_isAddBullet blocks clicks until the timer finishes.
    /// </summary>
    private void UIAddBullet(int _type)
    {
        if (_type == 1)
        {
            Invoke("ReloadBulletSucess", (float)reloadSpeed);
            m_isAddBullet = true;
        }
    }

    private void ReloadBulletSucess()
    {
        m_IsReloading = false;
        m_addBulletEffect.SetActive(false);
        m_isAddBullet = false;
        m_updateTime = 0.0f;
        if (m_IsReload)
        {
            // For example, a 10-round magazine with 3 spares becomes 10 rounds and 2 spares, and
            // the inventory loses one item.
            m_CurBulletnum = m_MaxBulletnum;
            m_BulletClipnum--;
            if (m_BulletClipnum <= 0)
            {
                m_BulletClipnum = 0;
            }
            GameDefine.ObjectInfo argv;
            argv = new GameDefine.ObjectInfo();
            argv.objectType = GameDefine.EN_ObjectType.ObjectItem;
            argv.objectNum = - 1;
            argv.objectId = (int)m_PlayerData.WeaponData.BulletItem.item_ID;
            AddObjectManager.Instance.AddObjectByObjectInfo(argv);
        }
        UpdateUI();
        // Runs whether or not a magazine was consumed, so the weapon UI is refreshed after every
        // finished reload.
        m_BattleUIManager.ChangeWeapon();
    }

    private void addBulletProgressAction()
    {
        m_updateTime += Time.deltaTime;

        // Lerp clamps the fill to 0..1; with reloadSpeed 2 and 0.5 s elapsed, the fill is 0.25 and
        // the text reads "1.5".
        var progressVal = Mathf.Lerp(0.0f, 1.0f, m_updateTime / reloadSpeed);
        m_addBulletProgress.fillAmount = progressVal;
        m_addBulletText.text = (reloadSpeed - m_updateTime).ToString("f1");
    }

    public void GameCount()
    {
        // Only a full magazine is handed back as one spare; a partly used magazine is kept.
        if (m_CurBulletnum == m_MaxBulletnum)
        {
            m_BulletClipnum++;
            m_CurBulletnum = 0;

            GameDefine.ObjectInfo argv;
            argv = new GameDefine.ObjectInfo();
            argv.objectType = GameDefine.EN_ObjectType.ObjectItem;
            argv.objectNum = 1;

            // The inventory is credited only when PlayerData exists, but the local counts change
            // either way.
            if (m_PlayerData != null)
            {
                argv.objectId = (int)m_PlayerData.WeaponData.BulletItem.item_ID;
                AddObjectManager.Instance.AddObjectByObjectInfo(argv);
            }
        }
    }

    private void SaveDate()
    {
    }
}
