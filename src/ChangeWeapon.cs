/*
 * Manages the battle HUD's three weapon slots. Start builds one WeaponInfo per weapon kind from
 * the player's weapon data, and each entry's m_pos records which slot shows it (0 current, 1 and 2
 * reserve). A swap click only picks a reserve weapon and sends SWAPWEAPON. The slots are reordered
 * in ChangeWeaponBySystem when UICHANGEWEAPON arrives, and icons and weapon-dependent UI are
 * refreshed on CHANGEWEAPONFINISH. The ammo text and reload bar always show
 * m_TextCurnum/m_TextMaxNum, which each reorder reloads from the current weapon's stored counts.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChangeWeapon : MonoBehaviour
{
    /// <summary>
    /// Because e_Null is -1, e_Carbine is 0, e_Snipe 1 and e_Autocannons 2. These values index
    /// m_BattleWeapons and m_containWeaponData, and player data's wpn_type is compared against
    /// value + 1.
    /// </summary>
    public enum EN_WeaponTakeType
    {
        e_Null = -1,
        e_Carbine,	//卡宾枪
        e_Snipe,		//狙击枪
        e_Autocannons,		//手枪
        e_Max		//数量
    };

    public enum EN_WeaponContainer
    {
        e_CurrentBig,	//当前武器 大容器
        e_LeftSmall,		//暂存左边 小容器位置
        e_RightSmall,		//暂存右边 小容器位置
        e_Max,		//数量
    }
    public struct WeaponInfo//抢的类型
    {
        public EN_WeaponTakeType m_weaponType;//武器类型
        public float m_weaponID;//武器id
        public int m_TotalBullet;//武器总体bullet
        public int m_CurBullet;//武器当前bullet
        public Sprite m_WeaponImage;//武器button
        /// <summary>
        /// Start sets -1 for a kind the player doesn't own. RefreshWeaponImage and
        /// WeaponChangeFinish check m_weaponID &gt; 0 before using m_pos as an index, so -1 is
        /// never used.
        /// </summary>
        public int m_pos;//位置 0代表当前武器我 1 左边 2右边
    }

    private bool m_isShowButton = true;//按钮是否显示
    private bool m_isChangeWeapon = true;//换武器
    /// <summary>
    /// ChangeWeaponBySystem clears this and changeWeaponFinish sets it back 0.2 s later; while it
    /// is false, ClickChangeButton ignores clicks.
    /// </summary>
    private bool m_isChangeWeaponFinish = true;
    /// <summary>
    /// Indexed by weapon kind, not by slot: entry 0 is the carbine, 1 the sniper, 2 the third kind.
    /// Only m_pos and the bullet counts change after Start.
    /// </summary>
    private WeaponInfo[] m_BattleWeapons;
    GameObject[] m_WeaponPos;
    private Text m_tBulletNum;
    private StringBuilder m_BulletNum;
    /// <summary>
    /// Maps container to weapon kind, indexed by EN_WeaponContainer; only GuideAward and its helper
    /// lookups read or write it.
    /// </summary>
    EN_WeaponTakeType[] m_containWeaponData;
    private Image m_ReloadBulletProgress;
    private CrouchButtonPress m_crouchPress;
    private FireButtonPress m_firePress;
    AddBulletButtonPress m_addBulletScript;
    private Transform m_fireCrossHair;
    private Transform m_snipeCrossHair;
    ThrowGrenades m_throwGrenades1, m_throwGrenades2;
    BattleUIManager m_BattleUIManager;

    /// <summary>
    /// ClickChangeButton fills these with the chosen reserve weapon's kind and the slot (1 or 2) it
    /// sat in; m_changeType -1 means none was found.
    /// </summary>
    int m_changeType = 0;//随机交换武器
    int m_changePos = 0;
    /// <summary>
    /// Counts matches found in Start; ChangeWeaponBySystem only reorders slots when this is 2 or 3.
    /// </summary>
    int m_WeaponNum = 0;//玩家拥有武器数量
    /// <summary>
    /// 是否使用子弹容器
    /// </summary>
    public bool m_IsLoadSpecialBullet = false;
    /// <summary>
    /// 子弹总数
    /// </summary>
    public int m_TextMaxNum;
    /// <summary>
    /// 当前子弹数量
    /// </summary>
    public int m_TextCurnum;
    // Use this for initialization
    void Awake()
    {
        // Each handler registered here is removed in OnDestroy with the same delegate, so the
        // global events stop reaching this component once it is destroyed.
        vp_GlobalEvent.Register(EventName.UICHANGEWEAPON, UIChangeWeapon);
        vp_GlobalEvent.Register(EventName.CHANGEWEAPONFINISH, WeaponChangeFinish);
        vp_GlobalEvent<bool>.Register(EventName.SNIPERAIM, openSnipeCamera);
        vp_GlobalEvent<int, int>.Register(EventName.SENDGUIDEAWARD, GuideAward);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.UICHANGEWEAPON, UIChangeWeapon);
        vp_GlobalEvent.Unregister(EventName.CHANGEWEAPONFINISH, WeaponChangeFinish);
        vp_GlobalEvent<bool>.Unregister(EventName.SNIPERAIM, openSnipeCamera);
        vp_GlobalEvent<int, int>.Unregister(EventName.SENDGUIDEAWARD, GuideAward);
    }
    /// <summary>
    /// SetReloadImageProgress 设置换弹进度条
    /// </summary>
    /// <param name="_value"></param>
    public void SetImageProgress(float _value)
    {
        //_value [0,1]
        //进度条值赋值
        if (m_ReloadBulletProgress)
        {
            // Callers pass the current count over the maximum, so 0 empties the bar and 1 fills
            // it.
            m_ReloadBulletProgress.fillAmount = _value;
        }
    }
    void Start()
    {
        //子弹剩余数目UI
        m_tBulletNum = transform.Find("reloadbulletNum").GetComponent<Text>();
        //换弹进度条UI
        m_ReloadBulletProgress = transform.Find("reloadTimeCount").gameObject.GetComponent<Image>();
        //默认为0
        m_ReloadBulletProgress.fillAmount = 0.0f;

        m_BulletNum = new StringBuilder();
        //所有武器类型初始化
        m_containWeaponData = new EN_WeaponTakeType[3] { 
            EN_WeaponTakeType.e_Carbine, EN_WeaponTakeType.e_Snipe, EN_WeaponTakeType.e_Autocannons }
            ;

        // Each entry's kind is fixed here and never reassigned.
        m_BattleWeapons = new WeaponInfo[3];
        m_BattleWeapons[0].m_weaponType = EN_WeaponTakeType.e_Carbine;
        m_BattleWeapons[1].m_weaponType = EN_WeaponTakeType.e_Snipe;
        m_BattleWeapons[2].m_weaponType = EN_WeaponTakeType.e_Autocannons;
        m_WeaponNum = 0;


        //初始化时候  卡宾枪主控
        for (int i = 0; i < 3; i++)
        {
            //武器配置文件
            m_BattleWeapons[i].m_pos = -1;
            // For each kind i, the three player weapon entries are scanned for an owned one
            // (wpn_ID > 0) whose wpn_type equals i + 1; for example, the sniper kind 1 matches
            // wpn_type 2. A match fills total and current bullets from the magazine size and
            // places the weapon in slot i. The initial layout is therefore carbine current, sniper
            // left, third kind right, and unmatched kinds keep m_pos -1 and ID 0.
            for (int j = 0; j < 3; j++)
            {
                if ((int)PlayerDataManager.GetInstance().m_weaponData[j].wpn_ID > 0 && (int)PlayerDataManager.GetInstance().m_weaponData[j].wpn_type
                    == (int)m_BattleWeapons[i].m_weaponType + 1)
                {
                    m_BattleWeapons[i].m_TotalBullet = (int)PlayerDataManager.GetInstance().m_weaponData[j].Weapon_magazine_size;
                    m_BattleWeapons[i].m_CurBullet = m_BattleWeapons[i].m_TotalBullet;
                    m_BattleWeapons[i].m_weaponID = (int)PlayerDataManager.GetInstance().m_weaponData[j].wpn_ID;
                    m_BattleWeapons[i].m_pos = i;
                    m_WeaponNum++;
                }
            }


        }


        //摆放武器图片 图标 
        Image temp = GameObject.Find("weapon_1").GetComponent<Image>();
        // Icons are captured by slot object name before any reordering, so icon i stays tied to
        // weapon kind i as weapons move between slot objects.
        m_BattleWeapons[0].m_WeaponImage = Sprite.Create(temp.sprite.texture, temp.sprite.rect, new Vector2(0.5f, 0.5f));
        temp = GameObject.Find("weapon_2").GetComponent<Image>();
        m_BattleWeapons[1].m_WeaponImage = Sprite.Create(temp.sprite.texture, temp.sprite.rect, new Vector2(0.5f, 0.5f));
        temp = GameObject.Find("weapon_3").GetComponent<Image>();
        m_BattleWeapons[2].m_WeaponImage = Sprite.Create(temp.sprite.texture, temp.sprite.rect, new Vector2(0.5f, 0.5f));

        // Indexed by m_pos: 0 is the current slot, 1 left, 2 right.
        m_WeaponPos = new GameObject[] {
			GameObject.Find("weapon_1"),
			GameObject.Find("weapon_2"),
            GameObject.Find("weapon_3") };

        Transform tranRoot = GameObject.Find("joyStickControl").transform;
        m_throwGrenades1 = tranRoot.Find("itemManager/item_1").GetComponent<ThrowGrenades>();
        m_throwGrenades2 = tranRoot.Find("itemManager/item_2").GetComponent<ThrowGrenades>();

        m_BattleUIManager = tranRoot.GetComponent<BattleUIManager>();
        m_fireCrossHair = tranRoot.Find("Crosshair/FireCrosshair/CrosshairImage");
        m_snipeCrossHair = tranRoot.Find("Crosshair/snipeCrossHair/snipeCrossHairImage");
        m_crouchPress = transform.parent.Find("crouchButton").GetComponent<CrouchButtonPress>();
        m_firePress = transform.parent.Find("fireButton").GetComponent<FireButtonPress>();
        m_addBulletScript = transform.parent.Find("addBulletButton").GetComponent<AddBulletButtonPress>();

        // The display starts from entry 0's counts, which stay 0 when no carbine was matched.
        m_TextCurnum = m_BattleWeapons[0].m_CurBullet;
        m_TextMaxNum = m_BattleWeapons[0].m_TotalBullet;
        //刷新UI图片状态
        RefreshWeaponImage();
        UpdateBulletNum();

    }

    private void RefreshWeaponImage()
    {
        int nWP = 0;
        for (int i = 0; i < 3; i++)
        {
            if (m_BattleWeapons[i].m_weaponID > 0)
            {
                m_WeaponPos[m_BattleWeapons[i].m_pos].GetComponent<Image>().sprite = m_BattleWeapons[i].m_WeaponImage;
                nWP += 1;
            }
        }
        //当只有一把武器时，不能点击切换武器按钮
        if (nWP <= 1)
        {
            // Nothing in this class sets it back to true, so with one or zero owned weapons
            // swapping stays off for this component's lifetime.
            m_isChangeWeapon = false;
        }
    }
    /// <summary>
    /// 开枪子弹数减1
    /// </summary>
    /// <param name="_curnum"></param>
    public void Fire(int _curnum)
    {
        // Only the displayed count changes; the weapon's stored m_CurBullet is untouched, so a
        // later swap restores whatever SetBulletNum last stored.
        m_TextCurnum = _curnum;

        UpdateBulletNum();
    }
    /// <summary>
    /// 设置子弹数量
    /// </summary>
    /// <param name="_curbullet"></param>
    public void SetBulletNum(int _curbullet, int _maxbullet = 0)
    {
        //换弹子弹满
        if (m_IsLoadSpecialBullet)
        {
            //武器对应子弹数量
            m_TextCurnum = _curbullet;
            // A maximum of 0 keeps the current maximum.
            if (_maxbullet != 0)
            {
                m_TextMaxNum = _maxbullet;
            }
        }
        else
        {
            // Outside special-bullet mode the count is also saved on the current weapon so it
            // survives swapping; in special-bullet mode only the display changes.
            if (m_BattleWeapons != null)
            {
                m_BattleWeapons[GetCurWeaponIndex()].m_CurBullet = _curbullet;
            }
            //武器对应子弹数量
            m_TextCurnum = _curbullet;
            if (_maxbullet != 0)
            {
                m_TextMaxNum = _maxbullet;
            }

        }
        UpdateBulletNum();
    }
    private void UpdateBulletNum()
    {
        if (m_BulletNum == null)
        {
            m_BulletNum = new StringBuilder();
        }

        // The one builder is cleared and refilled on each update; for example, 12 and 30 give
        // "12/30".
        m_BulletNum.Remove(0, m_BulletNum.Length);
        m_BulletNum.Append(m_TextCurnum.ToString());
        m_BulletNum.Append("/");
        m_BulletNum.Append(m_TextMaxNum.ToString());


        if (m_tBulletNum)
        {
            m_tBulletNum.text = m_BulletNum.ToString();
        }



        // The same pair drives the bar, so 12 of 30 fills 0.4 of it. Multiplying by 1.0f forces
        // float division, since 12 / 30 in ints is 0.
        SetImageProgress((m_TextCurnum * 1.0f / m_TextMaxNum));
    }
    /// <summary>
    /// GetCurWeaponIndex 获取当前武器序号
    /// </summary>
    /// <returns></returns>
    int GetCurWeaponIndex()
    {
        // Returns 0 when the array isn't built yet or no entry holds slot 0.
        if (m_BattleWeapons != null)
        {
            for (int i = 0; i < 3; i++)
            {
                //pos=0说明当前显示武器--真正使用的武器  否则为备用
                if (m_BattleWeapons[i].m_pos == 0)
                {
                    return i;
                }
            }
        }

        return 0;
    }
    //点击切换武器按钮 
    public void ClickChangeButton(int changeId)
    {
        //投掷物在放的时候不能切换武器
        if (m_throwGrenades1.GetIsCatchGrenades() || m_throwGrenades2.GetIsCatchGrenades())
        {
            return;
        }
        // Clicks are also refused during the 0.2 s swap cooldown, when fewer than two weapons are
        // owned, or while the add-bullet script's status is true.
        if ((!m_isChangeWeapon) || (!m_isChangeWeaponFinish) || m_addBulletScript.getAddBulletStatus())
        {
            return;
        }

        //寻找需要换的位置
        m_changeType = -1;
        // The owned weapon in slot 1 is preferred, then slot 2; if slot 1 is empty, the weapon in
        // slot 2 is picked.
        for (int i = 0; i < 3; i++)
        {
            if (m_BattleWeapons[i].m_pos == 1)
            {
                if (m_BattleWeapons[i].m_weaponID != 0)
                {
                    m_changeType = (int)(m_BattleWeapons[i].m_weaponType);
                    m_changePos = m_BattleWeapons[i].m_pos;
                    break;
                }
            }
        }

        if (m_changeType == -1)
        {
            for (int i = 0; i < 3; i++)
            {
                if (m_BattleWeapons[i].m_pos == 2)
                {
                    if (m_BattleWeapons[i].m_weaponID != 0)
                    {
                        m_changeType = (int)(m_BattleWeapons[i].m_weaponType);
                        m_changePos = m_BattleWeapons[i].m_pos;
                        break;
                    }
                }
            }
        }

        if (m_changeType != -1)
        {
            vp_GlobalEvent<int>.Send(EventName.SWAPWEAPON, m_changeType);
        }

    }
    void ChangeWeaponBySystem()
    {
        //禁止交换切换武器
        m_isChangeWeaponFinish = false;
        // Invoke finds the method by name, so renaming changeWeaponFinish breaks the unlock
        // without a compile error.
        Invoke("changeWeaponFinish", 0.2f);

        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 34);

        m_firePress.m_isChangeWP = true;
        //根据玩家拥有武器数量 交换  有多余3个武器现在武器均已使用是原来的值
        int nTemp = 0;
        // With two weapons, the entry at index m_changePos trades m_pos with entry 0. With three,
        // the positions rotate: entries 0,1,2 holding slots 0,1,2 end with 2,0,1, so the sniper
        // becomes current. The next call gives 1,2,0, making the third kind current. Any other
        // count leaves the slots unchanged.
        switch (m_WeaponNum)
        {
            case 2:
                nTemp = m_BattleWeapons[m_changePos].m_pos;
                m_BattleWeapons[m_changePos].m_pos = m_BattleWeapons[0].m_pos;
                m_BattleWeapons[0].m_pos = nTemp;
                break;
            case 3:
                nTemp = m_BattleWeapons[2].m_pos;
                m_BattleWeapons[2].m_pos = m_BattleWeapons[1].m_pos;
                m_BattleWeapons[1].m_pos = m_BattleWeapons[0].m_pos;
                m_BattleWeapons[0].m_pos = nTemp;
                break;
            default:
                break;
        }
        
        //重置子弹
        m_TextCurnum = m_BattleWeapons[GetCurWeaponIndex()].m_CurBullet;
        m_TextMaxNum = m_BattleWeapons[GetCurWeaponIndex()].m_TotalBullet;
        UpdateBulletNum();
        CrossHailChangeFinish();
    }

    //根据武器交换结果替换准星
    void CrossHailChangeFinish()
    {
        int nPos = 0;
        // If no entry holds slot 0, the loop ends at 3, which is clamped to 2 to keep the lookup
        // in range.
        for (nPos = 0; nPos < 3; nPos++)
        {
            if (m_BattleWeapons[nPos].m_pos == 0)
            {
                break;
            }
        }

        if (nPos > 2) nPos = 2;
        // Crosshairs change only while getCrouchStatus returns false; otherwise the current state
        // is left untouched. The sniper shows its own crosshair and opens the scope through
        // OPENSNIPEGLASS, while the other two kinds show the fire crosshair and close it.
        switch (m_BattleWeapons[nPos].m_weaponType)
        {
            case EN_WeaponTakeType.e_Carbine:
                if (!m_crouchPress.getCrouchStatus())
                {
                    m_fireCrossHair.gameObject.SetActive(true);
                    m_snipeCrossHair.gameObject.SetActive(false);
                    vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, false);
                }

                break;
            case EN_WeaponTakeType.e_Snipe:
                if (!m_crouchPress.getCrouchStatus())
                {
                    m_fireCrossHair.gameObject.SetActive(false);
                    m_snipeCrossHair.gameObject.SetActive(true);
                    vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, true);

                }
                break;
            case EN_WeaponTakeType.e_Autocannons:
                if (!m_crouchPress.getCrouchStatus())
                {
                    m_fireCrossHair.gameObject.SetActive(true);
                    m_snipeCrossHair.gameObject.SetActive(false);
                    vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, false);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 新手教程给武器
    /// </summary>
    void GuideAward(int awardType,int _wpnID)
    {
        // Award type 1 moves the carbine into the big container and puts the kind that was there
        // where the carbine was. For example, {sniper, carbine, third} becomes {carbine, sniper,
        // third}. Other award types do nothing.
        if (awardType == 1)
        {
            EN_WeaponContainer temp = GetContainerTypeByClick(0);
            EN_WeaponTakeType type = GetWeaponTypeByContainer(EN_WeaponContainer.e_CurrentBig);

            m_containWeaponData[(int)GetContainerTypeByWeaponType(EN_WeaponTakeType.e_Carbine)] = type;
            m_containWeaponData[(int)temp] = EN_WeaponTakeType.e_Carbine;
            CrossHailChangeFinish();
        }
    }
    /// <summary>
    /// 换武器
    /// </summary>
    void UIChangeWeapon()
    {
        //代码换行，Invoke会造成位置错误--已更改
        ChangeWeaponBySystem();
        AudioMusicManager.PlayEffectByID("UI_button");
    }
    /// <summary>
    /// WeaponChangeFinish
    /// </summary>
    void WeaponChangeFinish()
    {
        //重新Evo图标
        for (int i = 0; i < 3; i++)
        {
            // Each owned weapon's icon is placed on the slot object its new m_pos names.
            if (m_BattleWeapons[i].m_weaponID > 0)
            {
                m_WeaponPos[m_BattleWeapons[i].m_pos].GetComponent<Image>().sprite = m_BattleWeapons[i].m_WeaponImage;
            }
        }

        //武器使用渐变  --位置不要放在if(!m_isShowButton) return; 否则无法控制
        m_BattleUIManager.SweaponWeapon((int)m_BattleWeapons[GetCurWeaponIndex()].m_weaponType);
        m_addBulletScript.changeWeaponBullet((int)m_BattleWeapons[GetCurWeaponIndex()].m_weaponType);
        m_BattleUIManager.ChangeWeapon();
    }
    /// <summary>
    /// changeWeaponFinish 不可交换武器
    /// </summary>
    void changeWeaponFinish()
    {
        m_isChangeWeaponFinish = true;
    }
    public EN_WeaponTakeType GetCurWeaponType()
    {
        return m_BattleWeapons[GetCurWeaponIndex()].m_weaponType;
    }

    EN_WeaponTakeType GetWeaponTypeByContainer(EN_WeaponContainer containerType)
    {
        return m_containWeaponData[(int)containerType];
    }
    EN_WeaponContainer GetContainerTypeByClick(int id)
    {
        EN_WeaponContainer containerType = EN_WeaponContainer.e_CurrentBig;
        // Ids 1 and 2 map to the left and right containers; any other id, including 0, means the
        // big one.
        switch (id)
        {
            case 1:
                containerType = EN_WeaponContainer.e_LeftSmall;
                break;
            case 2:
                containerType = EN_WeaponContainer.e_RightSmall;
                break;
            default:
                break;
        }
        return containerType;
    }

    EN_WeaponContainer GetContainerTypeByWeaponType(EN_WeaponTakeType weaponType)
    {
        // Returns the first container holding the kind, or e_CurrentBig when none does, so a
        // missing kind and a match in container 0 give the same result.
        for (int i = 0; i <= 2; i++)
        {
            if (m_containWeaponData[i] == weaponType)
            {
                return (EN_WeaponContainer)i;
            }
        }
        return EN_WeaponContainer.e_CurrentBig;
    }

    void openSnipeCamera(bool isOpen)
    {
        if (isOpen)
        {
            m_fireCrossHair.gameObject.SetActive(false);
            m_snipeCrossHair.gameObject.SetActive(true);
        }
        else
        {
            // Closing only hides the sniper crosshair; the fire crosshair keeps whatever state it
            // had.
            m_snipeCrossHair.gameObject.SetActive(false);
        }
    }

    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        Color color;
        if (m_isShowButton)
        {
            color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            color = new Color(1f, 1f, 1f, 0f);
        }
        // Hiding only sets alpha 0 on this image and four sibling images; input stays on, and
        // ClickChangeButton doesn't read m_isShowButton.
        GetComponent<Image>().color = color;
        transform.parent.Find("wp_change_1").GetComponent<Image>().color = color;
        transform.parent.Find("wp_change_2").GetComponent<Image>().color = color;
        transform.parent.Find("weapon_1").GetComponent<Image>().color = color;
        transform.parent.Find("weapon_2").GetComponent<Image>().color = color;
    }
}
